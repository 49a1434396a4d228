// Stand-in for Stan's Assets Android Native utility: the installed-package check of this device.
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common.Base;

public class AN_PackageCheckResult : SA.Common.Models.Result
{
    public AN_PackageCheckResult(string packageName, bool installed) : base(installed ? null : "Package not installed: " + packageName)
    {
    }
}

public class AndroidNativeUtility : SA.Common.Pattern.Singleton<AndroidNativeUtility>
{
    public static event Action<AN_PackageCheckResult> OnPackageCheckResult = delegate { };

    // Packages installed on this device: none, unless env GAME_INSTALLED_PACKAGES (comma list) lists them.
    private static List<string> InstalledPackages = (Environment.GetEnvironmentVariable("GAME_INSTALLED_PACKAGES") ?? "")
        .Split(',').Select(p => p.Trim()).Where(p => p.Length > 0).ToList();

    public void CheckIsPackageInstalled(string packageName)
    {
        NativeReply.After(this, NativeReply.Delay, () =>
        {
            OnPackageCheckResult(new AN_PackageCheckResult(packageName, InstalledPackages.Contains(packageName)));
        });
    }
}
