/*
 * Persists session data and preferences as string entries in Plugin.Settings, each keyed by the
 * description EnumUtility returns for a StoreKey member. The plain string properties go through
 * GetValue and SetValue, and an unset entry reads as an empty string. HasPicture stores a bool as
 * its ToString text. The list and array properties are stored as JSON through the generic
 * overloads, so a failed parse returns the type's default. All members are static and hit the
 * backend on every access.
 */
using ZALLAFEN.Intranet.App.BL.Utils;
using ZALLAFEN.Intranet.App.Models.Menu;
using Plugin.Settings;
using System;
using System.Collections.Generic;

namespace ZALLAFEN.Intranet.App
{
    public class Store
    {
        public static string OldPassword
        {
            get { return GetValue(StoreKey.OldPassword); }
            set { SetValue(StoreKey.OldPassword, value); }
        }
        public static string AccessToken
        {
            get { return GetValue(StoreKey.AccessToken); }
            set { SetValue(StoreKey.AccessToken, value); }
        }
        public static string RefreshToken
        {
            get { return GetValue(StoreKey.RefreshToken); }
            set { SetValue(StoreKey.RefreshToken, value); }
        }
        public static string RecoverAccessToken
        {
            get { return GetValue(StoreKey.RecoverAccessToken); }
            set { SetValue(StoreKey.RecoverAccessToken, value); }
        }
        public static string RecoverRefreshToken
        {
            get { return GetValue(StoreKey.RecoverRefreshToken); }
            set { SetValue(StoreKey.RecoverRefreshToken, value); }
        }
        public static string Name
        {
            get { return GetValue(StoreKey.Name); }
            set { SetValue(StoreKey.Name, value); }
        }
        public static string Mail
        {
            get { return GetValue(StoreKey.Mail); }
            set { SetValue(StoreKey.Mail, value); }
        }
        public static string Code
        {
            get { return GetValue(StoreKey.Code); }
            set { SetValue(StoreKey.Code, value); }
        }
        public static bool HasPicture
        {
            get
            {
                // bool.Parse accepts "True" or "False" in any letter case. Empty text from an
                // unset entry, or any other text, throws and falls back to true.
                try { return bool.Parse(GetValue(StoreKey.HasPicture)); }
                catch (Exception) { return true; }
            }
            set
            {
                try { SetValue(StoreKey.HasPicture, value.ToString()); }
                catch (Exception) { }
            }
        }
        public static string TramitsJson
        {
            get
            {
                // A failed read returns an empty string, and a failed write is silently dropped.
                try { return GetValue(StoreKey.TramitsJson); }
                catch (Exception) { return string.Empty; }
            }
            set
            {
                try { SetValue(StoreKey.TramitsJson, value); }
                catch (Exception) { }
            }
        }
        public static string UserName
        {
            get { return GetValue(StoreKey.UserName); }
            set { SetValue(StoreKey.UserName, value); }
        }
        public static string Domain
        {
            get { return GetValue(StoreKey.Domain); }
            set { SetValue(StoreKey.Domain, value); }
        }
        public static IEnumerable<MenuOption> HideMenuOptions
        {
            get { return GetValue<IEnumerable<MenuOption>>(StoreKey.HideMenuOptions); }
            // Null is replaced with an empty list before serializing, so a later read returns an
            // empty collection rather than null unless parsing fails.
            set { SetValue(StoreKey.HideMenuOptions, value == null ? new List<MenuOption>() : value); }
        }
        public static Guid[] PendingAvisos
        {
            get { return GetValue<Guid[]>(StoreKey.PendingAvisos); }
            // A null value is stored as a zero-length array, for the same reason as
            // HideMenuOptions.
            set { SetValue(StoreKey.PendingAvisos, value == null ? new Guid[0] : value); }
        }

        /// <summary>
        /// The settings key is the text EnumUtility.GetDescription gives for the member, so two
        /// members with the same description would share one entry.
        /// </summary>
        static void SetValue(StoreKey key, string value)
        {
            CrossSettings.Current.AddOrUpdateValue(EnumUtility.GetDescription(key), value);
        }
        /// <summary>
        /// An unset key reads as string.Empty, which callers parsing bools or JSON must handle.
        /// </summary>
        static string GetValue(StoreKey key)
        {
            return CrossSettings.Current.GetValueOrDefault(EnumUtility.GetDescription(key), string.Empty);
        }

        static void SetValue<T>(StoreKey key, T value)
        {
            SetValue(key, JsonConverter.Serialize(value));
        }
        /// <summary>
        /// Any deserialization exception becomes default(T), which is null for the array and
        /// collection types used here.
        /// </summary>
        static T GetValue<T>(StoreKey key)
        {
            try { return JsonConverter.Deserialize<T>(GetValue(key)); }
            catch { return default(T); }
        }
    }
}
