using System;
using System.Windows;

namespace BelnoVio.Model
{
    /// <summary>
    /// Static hand-off points between the dashboard rows, their option popups and the window.
    /// They are plain delegate fields, not events, because the rows and view models invoke them
    /// directly.
    /// </summary>
    public static class DashboardEventManager
    {
        public delegate void OnSelectDelegate(object tag);

        public static Action OnDashBoardClicked;
        public static Action<object, bool> OnOptionsLaunchClick;
        public static Action<Point> LaunchPointClicked;
        public static Action SubViewCloseClicked;

        public static OnSelectDelegate OnMoreInfoClick;
        public static OnSelectDelegate OnRemoveProductClick;
        public static OnSelectDelegate OnVersionRequiredClick;
        public static OnSelectDelegate OnSubscribeClick;
        public static OnSelectDelegate OnViewWorkspaceClick;
    }
}
