/*
 * Defines two import enumerations with fixed numeric values: counter types and endorsing bank
 * identifiers.
 */
using MelsaRia.Tools;

namespace MelsaRia.X9SQL.Import
{
    public enum ECounterType
    {
        ResetDaily = 0,
        Continuous = 1,
    }

    /// <summary>
    /// No member equals 0, so a default-initialized value matches neither name.
    /// </summary>
    public enum EEndorsingBankIdentifier
    {
        OtherReturningBank = 2,
        PayorBank = 3
    }
}
