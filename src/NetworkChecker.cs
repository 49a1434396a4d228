using UnityEngine;
using System.Net;
using System.IO;
using System.Threading;

/// <summary>
/// Checks if the player is connected to the internet
/// </summary>
public class NetworkChecker : Singleton<NetworkChecker>
{
    //Set by worker thread
    private volatile bool m_isConnectedToInternet;
    private volatile float m_cooldownTime;
    private readonly object m_cooldownLock = new object();

    public bool p_isConnectedToInternet { get { return m_isConnectedToInternet; } }

    private void Update()
    {
        // The worker may set the cooldown at any moment; the lock keeps its value from being
        // overwritten by this read-modify-write.
        lock (m_cooldownLock)
        {
            m_cooldownTime -= Time.unscaledDeltaTime;
        }

        //Handle cooldown to next request
        if (m_cooldownTime < 0)
        {
            Debug.Log("Internet request, prev status: " + p_isConnectedToInternet);
            // The large value holds off further requests while the worker runs; the worker's
            // finally block replaces it with the real cooldown.
            m_cooldownTime = 9999999.0f;
            DetermineNetworkReachability();

        }
    }

    /// <summary>
    /// Separate worker thread for fetching the info
    /// </summary>
    private void NetworkReachabilityWorker()
    {
        WebClient wco = null;
        Stream s = null;

        try
        {
            wco = new WebClient();
            s = wco.OpenRead("http://www.google.com");
            // Reaching this line only means the request opened a response stream; any WebException
            // counts as offline, while other exception types are not caught here.
            m_isConnectedToInternet = true;
        }
        catch (WebException)
        {
            m_isConnectedToInternet = false;
        }
        finally
        {
            if (wco != null)
                wco.Dispose();

            if (s != null)
                s.Dispose();

            //Set next cooldown timer based on results.
            lock (m_cooldownLock)
            {
                m_cooldownTime = m_isConnectedToInternet ? 60.0f * 2.0f : 45.0f;
            }
        }
    }

    /// <summary>
    /// Start Dedicated Reachability Worker Thread
    /// </summary>
    private void DetermineNetworkReachability()
    {
        // The request blocks, so it runs on its own thread to keep the frame loop responsive.
        Thread rec = new Thread(NetworkReachabilityWorker);
        rec.Start();
    }
}
