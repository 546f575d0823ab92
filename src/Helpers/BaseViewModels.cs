/*
 * Shared UI helpers: a base class for view models that raises change notifications, static
 * validation, vibration, alert and toast helpers, and an observable collection that carries a
 * group key. BaseViewModel raises PropertyChanged through SetValue only when the new value differs
 * from the stored one. The alert helpers in Process go through the current Xamarin.Forms
 * application's MainPage, and the toast helpers go through Acr.UserDialogs, so both need the
 * application and its main page in place before they are called. Grouping copies its items once,
 * at construction, under a key that is fixed from then on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using CylaNo.Data;
using CylaNo.Models;
using Newtonsoft.Json;
using Plugin.Vibrate;
using Plugin.Vibrate.Abstractions;
using System.Timers;
using Acr.UserDialogs;
using System.Drawing;

namespace CylaNo.Helpers
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name. When called from a setter without an
        /// argument, CallerMemberName supplies the calling property's name. Nothing happens when no
        /// handler is attached.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName]string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Writes the backing field and notifies, only when the value changes.
        /// </summary>
        protected void SetValue<T>(ref T backingField, T value, [CallerMemberName]string propertyName = "")
        {
            // Compares with the type's default equality comparer. For reference types that do not
            // override Equals, only the same instance counts as unchanged. Example: storing 5 over
            // 5 returns without notifying, while storing 6 over 5 writes the field and then
            // notifies.
            if (EqualityComparer<T>.Default.Equals(backingField, value)) return;
            backingField = value;
            OnPropertyChanged(propertyName);
        }

    }
    public static class Process
    {
        #region Metodos de Validacion
        public static bool IsNumeric(object ObjectToTest)
        {
            // A null object is reported as not numeric, before ToString could be called on it.
            if (ObjectToTest == null)
            {
                return false;
            }
            double value;
            // Trims the object's text and tries a double parse with NumberStyles.Any under the
            // device's current culture, so which separators are accepted depends on that culture.
            return double.TryParse(ObjectToTest.ToString().Trim(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out value);
        }
        public static bool IsValidEmail(string strMailAddress)
        {
            return Regex.IsMatch(strMailAddress, @"^(([^<>()[\]\\.,;:\s@\""]+(\.[^<>()[\]\\.,;:\s@\""]+)*)|(\"".+\""))@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\])|(([a-zA-Z\-0-9]+\.)+[a-zA-Z]{2,}))$", RegexOptions.Compiled);
        }
        #endregion
        #region Metodos Propios
        /// <summary>
        /// Metodo para hacer vibrar un smartfone
        /// </summary>
        /// <param name = "durationVibrate" >Tiempo de Vibracion</param>

        public static void VibratePhone(int durationVibrate)
        { 
            var vibrator = CrossVibrate.Current;
            // The duration is taken in milliseconds, so 500 vibrates for half a second.
            vibrator.Vibration(TimeSpan.FromMilliseconds(durationVibrate));
        }
        /// <summary>
        /// Awaiting the alert lets the caller continue only after the user closes it.
        /// </summary>
        public static async System.Threading.Tasks.Task ShowMessage(string title, string message)
        {
            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(title, message, "Aceptar");
        }
        public static async System.Threading.Tasks.Task ShowMessage(string title, string message, int durationVibrate)
        {
            // The vibration starts before the alert is shown.
            VibratePhone(durationVibrate);
            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(title, message, "Aceptar");
        }
        public static async System.Threading.Tasks.Task ShowErrorMessage(Exception err)
        {
            // The title adds App.TitleApp after a fixed prefix, and only the exception's Message
            // is shown.
            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error - " + App.TitleApp, err.Message, "Aceptar");
        }
        public static async System.Threading.Tasks.Task ShowErrorMessage(Exception err, int durationVibrate)
        {
            VibratePhone(durationVibrate);
            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error - " + App.TitleApp, err.Message, "Aceptar");
        }
        public static async System.Threading.Tasks.Task<bool> ShowMessageQuestion(string title, string message)
        {
            // Returns true when the user taps "SI" and false for "NO".
            return await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(title, message, "SI", "NO");
        }
        #endregion
        #region Metodos para Procesa Notificaciones y Mensajes
        public static void ToastError(string Message)
        {
            var Notificacion = new ToastConfig(Message);
            // ToastError, ToastSuccess and ToastInfo share a fixed 3000 ms duration and white
            // text, and differ only in background colour.
            Notificacion.SetDuration(3000);
            Notificacion.SetBackgroundColor(Color.FromArgb(224, 11, 11));
            Notificacion.SetMessageTextColor(Color.FromArgb(255, 255, 255));
            UserDialogs.Instance.Toast(Notificacion);
        }
        public static void ToastSuccess(string Message)
        {
            var Notificacion = new ToastConfig(Message);
            Notificacion.SetDuration(3000);
            Notificacion.SetBackgroundColor(Color.FromArgb(8, 142, 36));
            Notificacion.SetMessageTextColor(Color.FromArgb(255, 255, 255));
            UserDialogs.Instance.Toast(Notificacion);
        }
        public static void ToastInfo(string Message)
        {
            var Notificacion = new ToastConfig(Message);
            Notificacion.SetDuration(3000);
            Notificacion.SetBackgroundColor(Color.FromArgb(33, 89, 130));
            Notificacion.SetMessageTextColor(Color.FromArgb(255, 255, 255));
            UserDialogs.Instance.Toast(Notificacion);
        }
        public static void ToastInfo(string Message,int miliSeg)
        {
            var Notificacion = new ToastConfig(Message);
            // Same as ToastInfo, but the caller chooses the duration.
            Notificacion.SetDuration(miliSeg);
            Notificacion.SetBackgroundColor(Color.FromArgb(33, 89, 130));
            Notificacion.SetMessageTextColor(Color.FromArgb(255, 255, 255));
            UserDialogs.Instance.Toast(Notificacion);
        }
        public static void ToastShow(string Message, int miliSeg, int opcion)//1 SUCCESS 2 INFO 3 ERROR (DEFECTO)
        {
            var Notificacion = new ToastConfig(Message);
            Notificacion.SetDuration(miliSeg);
            // Option 1 uses ToastSuccess's background and option 2 uses ToastInfo's. Any other
            // value, including 0 or 3, falls through to ToastError's background.
            if(opcion == 1)
            {
                Notificacion.SetBackgroundColor(Color.FromArgb(8, 142, 36));
                Notificacion.SetMessageTextColor(Color.FromArgb(255, 255, 255));
            }
            else if (opcion == 2)
            {
                Notificacion.SetBackgroundColor(Color.FromArgb(33, 89, 130));
                Notificacion.SetMessageTextColor(Color.FromArgb(255, 255, 255));
            }
            else
            {
                Notificacion.SetBackgroundColor(Color.FromArgb(224, 11, 11));
                Notificacion.SetMessageTextColor(Color.FromArgb(255, 255, 255));
            }
            UserDialogs.Instance.Toast(Notificacion);
        }
        #endregion
    }
    /// <summary>
    /// An ObservableCollection that also exposes a Key shared by all of its items.
    /// </summary>
    public class Grouping<K, T> : ObservableCollection<T>
    {
        /// <summary>
        /// The private setter means the key can only be set by the constructor.
        /// </summary>
        public K Key { get; private set; }
        public Grouping(K key, IEnumerable<T> items)
        {
            Key = key;
            foreach (var item in items)
                this.Items.Add(item);
        }
    }
}
