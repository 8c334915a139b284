/*
 * Exposes the persisted settings of the static Store class through IInternalStorageService and is
 * registered as a Xamarin.Forms dependency so shared code can resolve it. Every property is a
 * pass-through: nothing is cached here, so each get reads the settings backend again and each set
 * writes to it at once. Conversions, defaults and failure handling all happen in Store.
 */
using System;
using System.Collections.Generic;
using ZALLAFEN.Intranet.App.BL.Service;
using ZALLAFEN.Intranet.App.Models.Menu;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(ZALLAFEN.Intranet.App.Service.InternalStorageService))]
namespace ZALLAFEN.Intranet.App.Service
{
    public class InternalStorageService : IInternalStorageService
    {
        public string AccessToken
        {
            get { return Store.AccessToken; }
            set { Store.AccessToken = value; }
        }

        public string Code
        {
            get { return Store.Code; }
            set { Store.Code = value; }
        }

        public string Domain
        {
            get { return Store.Domain; }
            set { Store.Domain = value; }
        }

        /// <summary>
        /// Reads true when the stored text is missing or is not a boolean, because Store falls back
        /// to true.
        /// </summary>
        public bool HasPicture
        {
            get { return Store.HasPicture; }
            set { Store.HasPicture = value; }
        }

        /// <summary>
        /// Setting null persists an empty list. A read whose JSON fails to deserialize returns
        /// null.
        /// </summary>
        public IEnumerable<MenuOption> HideMenuOptions
        {
            get { return Store.HideMenuOptions; }
            set { Store.HideMenuOptions = value; }
        }

        public string Mail
        {
            get { return Store.Mail; }
            set { Store.Mail = value; }
        }

        public string Name
        {
            get { return Store.Name; }
            set { Store.Name = value; }
        }

        public string OldPassword
        {
            get { return Store.OldPassword; }
            set { Store.OldPassword = value; }
        }

        /// <summary>
        /// Null is stored as an empty array. A read that fails to deserialize yields null.
        /// </summary>
        public Guid[] PendingAvisos
        {
            get { return Store.PendingAvisos; }
            set { Store.PendingAvisos = value; }
        }

        public string RecoverAccessToken
        {
            get { return Store.RecoverAccessToken; }
            set { Store.RecoverAccessToken = value; }
        }

        public string RecoverRefreshToken
        {
            get { return Store.RecoverRefreshToken; }
            set { Store.RecoverRefreshToken = value; }
        }

        public string RefreshToken
        {
            get { return Store.RefreshToken; }
            set { Store.RefreshToken = value; }
        }

        public string UserName
        {
            get { return Store.UserName; }
            set { Store.UserName = value; }
        }
    }
}
