// Stand-in for Visual Studio's Microsoft.VisualStudio.ErrorHandler (managed package framework).
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio
{
  public static class ErrorHandler
  {
    public static int ThrowOnFailure(int hr)
    {
      if (hr < 0)
      {
        Marshal.ThrowExceptionForHR(hr);
      }
      return hr;
    }
  }
}
