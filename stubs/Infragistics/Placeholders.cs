// Stand-in for the Infragistics WinForms controls: namespaces the code imports without using a type from them.
namespace Infragistics { public static class InfragisticsPlaceholder { } }
namespace Infragistics.Shared { public static class SharedPlaceholder { } }
namespace Infragistics.Win.Misc { public static class MiscPlaceholder { } }
namespace Infragistics.Win.UltraWinEditors { public static class UltraWinEditorsPlaceholder { } }
namespace Infragistics.Win.UltraWinToolTip { public static class UltraWinToolTipPlaceholder { } }
namespace Infragistics.Win.UltraWinTabs { public static class UltraWinTabsPlaceholder { } }
namespace Infragistics.Win.Editors { public static class EditorsPlaceholder { } }
