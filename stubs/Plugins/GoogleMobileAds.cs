// Stand-in for the Google Mobile Ads plug-in types that its client interfaces name; no member
// of theirs is called, and no ad is ever served here.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class AdSize { }

    public class CustomNativeEventArgs : EventArgs { }
}
