/*
 * Wraps a licensing error whose message comes from AmpLM.GetErrorText, called with the given code
 * or with no argument.
 */
using System;


namespace MelsaRia.Licensing
{
    internal class AmpLMException : ApplicationException
    {

        internal AmpLMException(Int32 err)
            : base(AmpLM.GetErrorText(err))
        {
        }


        internal AmpLMException()
            : base(AmpLM.GetErrorText())
        {
        }

    } /* class AmpLMException */
}
