/*
 * Declares the enumerations shared by the licensing code: result codes, the license kinds, and a
 * set of four unsigned levels.
 */
namespace MelsaRia.Licensing
{
    using System;
    
    /// <summary>
    /// Codes 0, 1 and 18 stand apart, while Start marks a block from 1000 in which each later code
    /// is one more than the one before, up to 1026.
    /// </summary>
    internal enum LicResult
    {
        Success = 0,
        Error = 1,
        Invalid_LFHANDLE = 18,
        Start = 1000,
        ServerDirInvalid = 1001,
        ServerLicenseRequired = 1002,
        Registry = 1003,
        NicOrDiskIDRequired = 1004,
        NicRequired = 1005,
        MachineLicenseMismatch = 1006,
        LicenseExpired = 1007,
        VirtualMachineNotAllowed = 1008,
        RoamingLicenseNotAllowed = 1009,
        RoamingLicenseRequired = 1010,
        InvalidDateTime = 1011,
        ServerDirLicenseMismatch = 1012,
        UNCServerDirRequired = 1013,
        Exception = 1014,
        FileRootInvalid = 1015,
        LicenseFileInvalid = 1016,
        ServerDirNotSet = 1017,
        ServerDirNoAccess = 1018,
        ServerDirNotWritable = 1019,
        ServerDirDoesNotExist = 1020,
        MultipleInstancesNotAllowed = 1021,
        CannotAddProcess = 1022,
        TerminalServicesNotAllowed = 1023,
        RoamingNotRoamable = 1024,
        RoamingNotInteractive = 1025,
        RegistryIsLicenseServer = 1026,
    }

    internal enum LicenseType
    {
        Roaming = 0,
        Registry = 1,
        /// <summary>
        /// NumTypes equals the count of kinds declared before it, so it must stay last.
        /// </summary>
        NumTypes = 2,
    }

    /// <summary>
    /// The values run consecutively from 28 to 31, not 1, 2, 4, 8 as the names suggest.
    /// </summary>
    internal enum SF : UInt32
    {
        Level1 = 28,
        Level2 = 29,
        Level4 = 30,
        Level8 = 31
    }
}
