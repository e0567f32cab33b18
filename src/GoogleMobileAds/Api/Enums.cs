namespace GoogleMobileAds.Api
{
    // Specifies gender.
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }

    // Specifies ad positions.
    public enum AdPosition
    {
        /// <summary>
        /// Values are implicit by order, so inserting a member renumbers all those after it.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }

    // Types of native advanced ads.
    public enum NativeAdType
    {
        CustomTemplate
    }

    // Specifies purchase resolution types.
    public enum PurchaseResolutionType
    {
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }
}
