// Stands in for the AndroidUtil plugin: there is no device here, so no app is installed.
public static class AndroidUtil
{
    public static bool IsAppInstalled(string packageName) { return false; }
}
