// Namespaces imported by Home, Menu, History and AdManager whose members are not used.
namespace Const.Context { }
namespace PlayerPrefCE { }
namespace AD.HouseAd { }
