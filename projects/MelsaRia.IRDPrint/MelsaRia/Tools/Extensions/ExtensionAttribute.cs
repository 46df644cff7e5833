using System;
namespace MelsaRia.Tools.Extensions
{
    /// <summary>
    /// Extension Attribute for impmenenting Extension Classes
    /// </summary>
    class ExtensionAttribute : Attribute
    {
    }
}
