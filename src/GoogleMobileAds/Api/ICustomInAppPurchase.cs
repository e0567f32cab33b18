namespace GoogleMobileAds.Api {
  /// <summary>
  /// Reports through RecordResolution how the app handled the purchase of ProductId.
  /// </summary>
  public interface ICustomInAppPurchase {

    //Returns the product ID of the In-App purchase.
    string ProductId { get; }

    // Records the resason why the app handled an in-app purchase.
    void RecordResolution(PurchaseResolutionType resolution);
  }
}
