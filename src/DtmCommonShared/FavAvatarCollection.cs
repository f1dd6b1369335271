using System;
using System.Collections.Generic;

namespace DtmCommonShared
{
    /// <summary>
    /// Favorite Avatar Collection Class.
    /// </summary>
    [Serializable]
    public class FavAvatarCollection
    {
        /// <summary>
        /// Fav Avatar List.
        /// </summary>
        public List<FavAvatar> FavAvatarList = new List<FavAvatar>();
    }

    /// <summary>
    /// Favourite Avatar Class.
    /// </summary>
    [Serializable]
    public class FavAvatar
    {
        /// <summary>
        /// Gets or Sets Avatar Pmt ID.
        /// </summary>
        public string Avatar { get; set; }
    }
}
