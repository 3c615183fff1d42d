// Stand-in for the native GPU transcoder engine's interop (DVDVideoSoft.VideoFileToIPOD_EXTERN),
// which probes NVIDIA and AMD hardware, drivers and codec packs: a device that this machine
// lacks. It answers from the file that the environment variable GPU_STATE names, one line a
// vendor such as "kGpu_ATI kNoKLite32", read on every call so an edit is seen as the user's fix.
// With no such line or no file it answers kNoGPUsFound.

#region

using System;
using System.IO;

#endregion

namespace DVDVideoSoft.VideoFileToIPOD_EXTERN
{
    public enum EGpuTranscoder
    {
        kGpu_None,
        kGpu_CUDA,
        kGpu_ATI
    }

    public static class GpuTranscoder
    {
        /// <summary>
        /// The name of the vendor's availability, as SystemHelper.ETranscoderAvailability has it.
        /// </summary>
        public static string GetAvailability(EGpuTranscoder a_Transcoder)
        {
            string l_Path = Environment.GetEnvironmentVariable("GPU_STATE");
            if (!string.IsNullOrEmpty(l_Path) && File.Exists(l_Path))
            {
                foreach (string l_Line in File.ReadAllLines(l_Path))
                {
                    string[] l_Words = l_Line.Split((char[]) null, StringSplitOptions.RemoveEmptyEntries);
                    if (l_Words.Length == 2 && l_Words[0] == a_Transcoder.ToString())
                        return l_Words[1];
                }
            }
            return "kNoGPUsFound";
        }
    }
}
