// Stand-in for Acr.UserDialogs: the loading mask and the toasts. Nothing is drawn here; the
// screen of the phone's stand-in reads Loading and LastToast and prints them on lines of their own.
using System;
using System.Drawing;

namespace Acr.UserDialogs
{
    public enum MaskType { None, Clear, Black, Gradient }

    public class ToastConfig
    {
        public string Message { get; }
        public TimeSpan Duration { get; private set; } = TimeSpan.FromSeconds(3);
        public Color BackgroundColor { get; private set; }
        public Color MessageTextColor { get; private set; }

        public ToastConfig(string message) => Message = message;
        public ToastConfig SetDuration(int millis) { Duration = TimeSpan.FromMilliseconds(millis); return this; }
        public ToastConfig SetBackgroundColor(Color color) { BackgroundColor = color; return this; }
        public ToastConfig SetMessageTextColor(Color color) { MessageTextColor = color; return this; }
    }

    public interface IUserDialogs
    {
        void ShowLoading(string title = null, MaskType? maskType = null);
        void HideLoading();
        IDisposable Toast(ToastConfig cfg);
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new UserDialogs();

        /// <summary>Text of the loading mask that is up, or null.</summary>
        public static string Loading { get; set; }
        /// <summary>The latest toast, or null.</summary>
        public static ToastConfig LastToast { get; set; }

        public void ShowLoading(string title = null, MaskType? maskType = null) => Loading = title ?? "";
        public void HideLoading() => Loading = null;
        public IDisposable Toast(ToastConfig cfg) { LastToast = cfg; return new Hide(); }

        class Hide : IDisposable { public void Dispose() => LastToast = null; }
    }
}
