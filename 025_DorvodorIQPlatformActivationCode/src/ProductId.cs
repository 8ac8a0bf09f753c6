namespace Dorvodor.IQ.Platform.ActivationCodeDecoder
{
    /// <summary>
    /// Defines the supported product IDs.
    /// </summary>
    public enum ProductId
    {
        None = 0,
        DorvodorProlinkIq = 1, // Original Pro-Link IQ with amber LED bag tag
        MelleDorPocketIq = 2, // Original Pocket IQ with blue LED bag tag or MelleDor bag tag
        DorvodorPocketIq = 3, // Original Pocket IQ with amber LED bag tag
        DalnemexPocketMaxx = 4, // Original Pocket MaxxForce with red LED bag tag (Dalnemex)
        MilitaryProlinkIq = 5, // Original Pro-Link IQ with amber LED bag tag (military)
        DorvodorProlinkIq2 = 6, // Second generation Pro-Link IQ device
        DortatroProlinkIq2 = 7, // Second generation Pro-Link IQ device
        DorvodorPocketIq2 = 8, // Second generation Pocket IQ device
        MelleDorPocketIq2 = 9, // Second generation Pocket IQ device
        DortatroProlinkEdge = 10, // 2015 Pro-Link Edge device
    }
}
