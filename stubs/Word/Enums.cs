// Stand-in for Microsoft Word's interop library (Microsoft.Office.Interop.Word), for running
// UniStdAssist under Mono. It is not Word: these are only the enumeration members that
// UniStdAssist uses, with Word's values.
namespace Microsoft.Office.Interop.Word
{
    public enum WdAlertLevel
    {
        wdAlertsNone = 0
    }

    public enum WdSaveFormat
    {
        wdFormatHTML = 8
    }

    /// <summary>Colours are 0x00BBGGRR, as in Word.</summary>
    public enum WdColor
    {
        wdColorRed = 255
    }

    public enum WdOrientation
    {
        wdOrientLandscape = 1
    }

    public enum WdParagraphAlignment
    {
        wdAlignParagraphCenter = 1
    }

    public enum WdLineStyle
    {
        wdLineStyleSingle = 1,
        wdLineStyleDouble = 7
    }
}
