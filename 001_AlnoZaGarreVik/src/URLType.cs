/*
 * Classifies a URL by what it points to. The two failure results are the only negative values, so
 * a sign test separates them from every recognised kind. Related kinds share a numeric block: user
 * pages start at 256 and groups at 512.
 */
namespace AlnoZa.GarreVik {
    using System;
    using System.Runtime.InteropServices;
    
    
    [Guid("AC4012A3-31A0-4877-B0EC-BAD66E22D319")]
    public enum URLType {
        
        YOUTUBE_URL_TYPE_NOT_SUPPORTED = -2,
        
        YOUTUBE_URL_TYPE_ERROR = -1,
        
        YOUTUBE_URL_TYPE_VIDEO = 0,
        
        YOUTUBE_URL_TYPE_PLAYLIST = 1,
        
        YOUTUBE_URL_TYPE_RESPONSE = 2,
        
        YOUTUBE_URL_TYPE_VIDEO_OR_PLAYLIST = 3,
        
        YOUTUBE_URL_TYPE_PERSONAL_PLAYLIST = 4,
        
        YOUTUBE_URL_TYPE_CHART = 5,
        
        YOUTUBE_URL_TYPE_TVSHOW = 6,
        
        YOUTUBE_URL_TYPE_EMBED_VIDEO = 50,
        
        /// <summary>
        /// 256 is 0x100, and the user sub-pages 257 to 263 add 1 to 7 to it; USER_FRIENDS, for
        /// example, is 256 + 5.
        /// </summary>
        YOUTUBE_URL_TYPE_USER = 256,
        
        YOUTUBE_URL_TYPE_USER_VIDEOS = 257,
        
        YOUTUBE_URL_TYPE_USER_PLAYLISTS = 258,
        
        YOUTUBE_URL_TYPE_USER_FAVORITES = 259,
        
        YOUTUBE_URL_TYPE_USER_GROUPS = 260,
        
        YOUTUBE_URL_TYPE_USER_FRIENDS = 261,
        
        YOUTUBE_URL_TYPE_USER_SUBSCRIBERS = 262,
        
        YOUTUBE_URL_TYPE_USER_SUBSCRIPTIONS = 263,
        
        YOUTUBE_URL_TYPE_ARTIST_PLAYLIST = 768,
        
        /// <summary>
        /// This member is declared before GROUP but has a higher value; each number is explicit, so
        /// the order of declaration has no effect.
        /// </summary>
        YOUTUBE_URL_TYPE_USER_CHANNEL = 1024,
        
        YOUTUBE_URL_TYPE_GROUP = 512,
        
        YOUTUBE_URL_TYPE_GROUP_VIDEOS = 513,
        
        YOUTUBE_URL_TYPE_GROUP_MEMBERS = 514,
        
        /// <summary>
        /// The numbering continues straight on from GROUP_MEMBERS at 514, so 515 to 522 fall inside
        /// the 512 block even though they are site-prefixed kinds.
        /// </summary>
        VIMEO_URL_TYPE_VIDEO = 515,
        
        VIMEO_URL_TYPE_PLAYLIST = 516,
        
        DAILYMOTION_URL_TYPE_VIDEO = 517,
        
        DAILYMOTION_URL_TYPE_PLAYLIST = 518,
        
        MEGAVIDEO_URL_TYPE_VIDEO = 519,
        
        MEGAVIDEO_URL_TYPE_PLAYLIST = 520,
        
        NICOVIDEO_URL_TYPE_VIDEO = 521,
        
        GOOGLE_URL_TYPE_VIDEO = 522,
        
        POSSIBLY_EMBEDDED_VIDEO = 8192,
    }
}
