/*
 * Returns a fresh IDownloader whose Type equals the requested string, or a new WebClientDownloader
 * when no creator matches.
 */
using System;

namespace AppLoader.Down.Interface
{
    public static class DownloaderManager
    {
        /// <summary>
        /// 所有下载器，每次调用都新建一个
        /// </summary>
        static Func<IDownloader>[] downloaderCreators = { () => new WebClientDownloader() };

        /// <summary>
        /// 按类型得到新的下载器，找不到则用默认的WebClient下载器
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static IDownloader GetDownloaderOrDefault(string type)
        {
            foreach (var create in downloaderCreators)
            {
                // Each creator is run just to read Type, and a non-matching instance is thrown
                // away; with the one WebClient entry, "WebClient" and any unknown type both get a
                // WebClientDownloader.
                var downloader = create();
                if (downloader.Type == type)
                    return downloader;
            }
            return new WebClientDownloader();
        }
    }
}
