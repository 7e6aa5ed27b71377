/*
 * Kinds of PDC elements; Unknown is zero, so an unset value reads Unknown.
 */
namespace LoadAndBalanceII
{
    internal enum PDCType {Unknown,ContainerPDC,BitHandlerPDC,CheckPDC,EditPDC,SelectPDC,FloatEditPDC,PointNamePDC,PointValuePDC,SeparatorPDC,TempPDC,TextPDC,TimePDC};
}
