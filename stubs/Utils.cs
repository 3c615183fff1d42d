// Stand-in for the maker's shared utility library (DVDVideoSoft.Utils), which can't be had here:
// only the members that PrerequisiteCheck.Main calls, doing their real work.

#region

using System;
using DVDVideoSoft.VideoFileToIPOD_EXTERN;
using Microsoft.Win32;

#endregion

namespace DVDVideoSoft.Utils
{
    public static class Regedit
    {
        /// <summary>
        /// Writes a DWORD value, creating the key when it is missing. The flag chooses the
        /// machine hive over the user's.
        /// </summary>
        public static void WriteValue(bool a_LocalMachine, string a_Key, string a_Name, int a_Value)
        {
            RegistryKey l_Hive = a_LocalMachine ? Registry.LocalMachine : Registry.CurrentUser;
            using (RegistryKey l_Key = l_Hive.CreateSubKey(a_Key))
            {
                l_Key.SetValue(a_Name, a_Value, RegistryValueKind.DWord);
            }
        }
    }

    public static class Programs
    {
        public enum ID
        {
            FreeStudio
        }

        /// <summary>
        /// The program's key path under Software.
        /// </summary>
        public static string GetRegKey(ID a_Id)
        {
            return @"Software\DVDVideoSoft\" + a_Id;
        }
    }

    public static class SystemHelper
    {
        public enum ETranscoderAvailability
        {
            kReady,
            kNoGPUsFound,
            kUnsupported,
            kUnknown,
            kNoDriverFound,
            kNoAmdCodecs,
            kNoKLite,
            kNoKLite32
        }

        /// <summary>
        /// Asks the GPU transcoder engine for the state of that vendor's hardware, drivers and
        /// codec packs.
        /// </summary>
        public static ETranscoderAvailability GetTranscoderAvailability(EGpuTranscoder a_Transcoder)
        {
            return (ETranscoderAvailability) Enum.Parse(typeof (ETranscoderAvailability),
                GpuTranscoder.GetAvailability(a_Transcoder));
        }
    }
}
