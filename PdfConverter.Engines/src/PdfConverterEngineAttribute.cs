/*
 * Marker attribute with no members or constructor arguments.
 */
using System;

namespace PdfConverter.Engines
{
    public class PdfConverterEngineAttribute : Attribute
    {
        public PdfConverterEngineAttribute()
        {
        }
    }
}
