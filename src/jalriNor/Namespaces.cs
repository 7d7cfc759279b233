// Namespaces that game files name in a `using` but take nothing from. A `using` needs its namespace to
// exist, so each holds one empty internal marker.

// CreditsState, DailyState, RecommendWeaponState, RewardState, SettingState (the router is jalriNor.Legion).
namespace jalriNor.Legion.Router { internal static class NamespaceMarker { } }

// PlayerInfoState (MathfHelper is in jalriNor.Unity.Util).
namespace jalriNor.Unity.Utils { internal static class NamespaceMarker { } }

// QuitState (NGUIManager must be global).
namespace jalriNor.Cs.UI { internal static class NamespaceMarker { } }

// LoadingState, MainState (SoundManager and SoundOperator must be global: their other users lack this using).
namespace jalriNor.Sound { internal static class NamespaceMarker { } }

// AbsSniperDialogState (FlurryLogger and DoodlePlatform are global stand-ins).
namespace jalriNor.Platform.Report { internal static class NamespaceMarker { } }
namespace jalriNor.Platform.Pay { internal static class NamespaceMarker { } }

// PaymentState, PowerUpsBuyState.
namespace jalriNor.Unity.IO { internal static class NamespaceMarker { } }
namespace jalriNor.Unity.Services { internal static class NamespaceMarker { } }

// PlayingState (Input is UnityEngine's).
namespace jalriNor.Unity.Input { internal static class NamespaceMarker { } }

// PauseState.
namespace jalriNor.Unity.Performance { internal static class NamespaceMarker { } }

// PauseState, PlayingState (the tweens are NGUI's and global).
namespace jalriNor.Unity.Tween { internal static class NamespaceMarker { } }

// RateState, QuitState, WinState (third-party plugin namespace; DoodlePlatform is global).
namespace Prime31 { internal static class NamespaceMarker { } }

// LoseState, WinState (third-party asset and analytics namespaces).
namespace SharedAssets { internal static class NamespaceMarker { } }
namespace GameAnalyticsSDK { internal static class NamespaceMarker { } }

// PlayerInfoState.
namespace Mr.J { internal static class NamespaceMarker { } }
