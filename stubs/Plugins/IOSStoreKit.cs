// Stand-in for Stan's Assets iOS Native StoreKit: the store loads and every purchase answers unpaid (cancelled).
using System;
using System.Collections.Generic;
using SA.Common.Base;

namespace SA.IOSNative.StoreKit
{
    public enum PurchaseState
    {
        Purchased,
        Restored,
        Failed
    }

    public enum TransactionErrorCode
    {
        None,
        Unknown,
        PaymentCancelled
    }

    public class PurchaseResult
    {
        public PurchaseResult(string productIdentifier, PurchaseState state, TransactionErrorCode errorCode)
        {
            ProductIdentifier = productIdentifier;
            State = state;
            TransactionErrorCode = errorCode;
        }

        public string ProductIdentifier { get; private set; }
        public PurchaseState State { get; private set; }
        public TransactionErrorCode TransactionErrorCode { get; private set; }
        public string Receipt { get; private set; }
        public string TransactionIdentifier { get; private set; }
    }

    public class RestoreResult
    {
        public RestoreResult(TransactionErrorCode errorCode, string error)
        {
            TransactionErrorCode = errorCode;
            Error = error;
        }

        public TransactionErrorCode TransactionErrorCode { get; private set; }
        public string Error { get; private set; }
    }

    public class VerificationResponse
    {
        public int Status { get; private set; }
        public string ProductIdentifier { get; private set; }
    }

    public class PaymentManager : SA.Common.Pattern.Singleton<PaymentManager>
    {
        public static event Action<SA.Common.Models.Result> OnStoreKitInitComplete = delegate { };
        public static event Action<PurchaseResult> OnTransactionComplete = delegate { };
        public static event Action<string> OnTransactionStarted = delegate { };
        public static event Action OnRestoreStarted = delegate { };
        public static event Action<RestoreResult> OnRestoreComplete = delegate { };
        // Raised only for a paid receipt, which this stand-in never gives.
        public static event Action<VerificationResponse> OnVerificationComplete = delegate { };

        private readonly List<string> productIds = new List<string>();

        public bool IsStoreLoaded { get; private set; }

        public void AddProductId(string productId)
        {
            if (!productIds.Contains(productId))
            {
                productIds.Add(productId);
            }
        }

        public void LoadStore(bool forceLoad)
        {
            NativeReply.After(this, NativeReply.Delay, () =>
            {
                IsStoreLoaded = true;
                OnStoreKitInitComplete(new SA.Common.Models.Result());
            });
        }

        public void BuyProduct(string productId)
        {
            OnTransactionStarted(productId);
            NativeReply.After(this, NativeReply.Delay, () =>
            {
                bool known = IsStoreLoaded && productIds.Contains(productId);
                OnTransactionComplete(new PurchaseResult(productId, PurchaseState.Failed,
                    known ? TransactionErrorCode.PaymentCancelled : TransactionErrorCode.Unknown));
            });
        }

        /// <summary>
        /// Nothing was ever paid, so the restore finishes with nothing restored.
        /// </summary>
        public void RestorePurchases()
        {
            OnRestoreStarted();
            NativeReply.After(this, NativeReply.Delay, () =>
            {
                OnRestoreComplete(new RestoreResult(TransactionErrorCode.None, null));
            });
        }
    }
}
