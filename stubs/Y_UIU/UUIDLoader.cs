// Stands in for Y_UIU's UUIDLoader: no UUID is stored here.
namespace Y_UIU
{
    public static class UUIDLoader
    {
        public static bool hasUUID() { return false; }
        public static string tryGetUUID() { return null; }
    }
}
