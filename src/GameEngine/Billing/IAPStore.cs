namespace GameEngine.Billing
{
#if UNITY_IOS

using UnityEngine;
using UnityEngine.Purchasing;

using Impl = UnityEngine.Purchasing.AppleStoreImpl;
#endif

#if UNITY_ANDROID || UNITY_SAMSUNG_TV
using UnityEngine;
using UnityEngine.Purchasing;

using Impl = UnityEngine.Purchasing.GooglePlayStoreImpl;
#endif
}
