/*
 * Defines the Platform enum used by the device contract. Also defines a read-write storage
 * contract for an access and refresh token pair, a recovery token pair, an old password, user
 * identity fields, a picture flag, hidden menu options and a PendingAvisos Guid array.
 */
using System;
using System.Collections.Generic;
using ZALLAFEN.Intranet.App.Models.Menu;

namespace ZALLAFEN.Intranet.App.BL.Service
{
    public enum Platform
    {
        Android,
        iOS
    }

    public interface IInternalStorageService
    {
        string AccessToken { get; set; }

        string RefreshToken { get; set; }

        string RecoverAccessToken { get; set; }

        string RecoverRefreshToken { get; set; }

        string OldPassword { get; set; }

        string Domain { get; set; }

        string UserName { get; set; }

        string Name { get; set; }

        string Mail { get; set; }

        string Code { get; set; }

        bool HasPicture { get; set; }

        IEnumerable<MenuOption> HideMenuOptions { get; set; }

        Guid[] PendingAvisos { get; set; }
    }
}
