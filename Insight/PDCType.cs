/*
 * Enumerates the twelve kinds of PDC reported through the PDC.Type property.
 */
namespace Insight
{
    enum PDCType { ContainerPDC, PDCHandler, CheckPDC, EditPDC, SelectPDC, FloatEditPDC, PointNamePDC,
        PointValuePDC, SeparatorPDC, TempPDC, TextPDC, TimePDC }
}
