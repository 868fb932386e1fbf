// Stand-in for System.Runtime.InteropServices.Marshal.ReleaseComObject off Windows: Mono throws for
// any object that is not a COM object, and every Outlook and Redemption object here is a stand-in.
// Compiled into the add-in only when it is not built on Windows (see OutlookAddin2.csproj).
namespace System.Runtime.InteropServices
{
    internal static class Marshal
    {
        /// <summary>Nothing to release: there is no COM here.</summary>
        public static int ReleaseComObject(object o)
        {
            return 0;
        }
    }
}
