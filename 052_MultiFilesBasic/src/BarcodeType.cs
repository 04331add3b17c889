/*
 * Distinguishes two-dimensional QR codes from one-dimensional linear barcodes.
 */
namespace MultiFilesBasic
{
    public enum BarcodeType
    {
        QRCode,//QR图形条码
        Barcode,//一维条码

    }
}
