/*
 * Downloads a feed address asynchronously, turns each item element into a FeedItem with its title
 * and link, and broadcasts the whole list through the MvvmLight messenger as one
 * FeedRetrievedEvent.
 */
using System;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using GalaSoft.MvvmLight.Messaging;
using VelnoNor.FifaTracker.Events;

namespace VelnoNor.FifaTracker
{
    public class FeedItem
    {
        public string Title { get; set; }
        public string Link { get; set; }
    }

    /// <summary>
    /// Reads an RSS 2.0 feed and sends its items as FeedRetrievedEvent.
    /// </summary>
    public class FeedReader
    {
        public void LoadFeed(string url)
        {
            var client = new WebClient();
            client.DownloadStringCompleted += (sender, e) =>
            {
                // Offline the news stays empty.
                if (e.Error != null)
                    return;
                // Descendants finds item elements at any depth, and a missing title or link
                // element casts to null instead of throwing.
                var items = XDocument.Parse(e.Result).Descendants("item")
                    .Select(i => new FeedItem { Title = (string)i.Element("title"), Link = (string)i.Element("link") });
                // ToList runs the lazy query here, so the XML is read once before any handler gets
                // the list.
                Messenger.Default.Send(new FeedRetrievedEvent { FeedItems = items.ToList() });
            };
            client.DownloadStringAsync(new Uri(url));
        }
    }
}
