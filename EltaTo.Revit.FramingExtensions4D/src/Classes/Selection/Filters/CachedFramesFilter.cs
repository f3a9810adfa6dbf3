/*
 * Base for the frame selection filters. It keeps the frames of every framing host seen so far,
 * keyed by host UniqueId, and tests elements against them with one predicate given at
 * construction. Subclasses fill the cache through AddToCache after a miss in CheckInCache, and
 * GetFrame later returns the cached frame that matched.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class CachedFramesFilter : ICachedFramesGet
    {
        private readonly Func<TotalFrame, Element, bool> _existInFrame;

        /// <summary>
        /// Keyed by host UniqueId; each value is the frame list passed to AddToCache, stored by
        /// reference.
        /// </summary>
        protected readonly Dictionary<string, List<TotalFrame>> Cache =
            new Dictionary<string, List<TotalFrame>>();

        public CachedFramesFilter(Func<TotalFrame, Element, bool> existInFrame)
        {
            _existInFrame = existInFrame;
        }

        /// <summary>
        /// Linear scan over every cached frame of every host. The first frame passing the predicate
        /// gives true, and a predicate exception gives false.
        /// </summary>
        public bool CheckInCache(Element elem)
        {
            try
            {
                foreach (var pair in Cache)
                {
                    foreach (var totalFrame in pair.Value)
                    {
                        if (_existInFrame(totalFrame, elem))
                        {
                            return true;
                        }
                    }
                }
            }
            catch { }

            return false;
        }

        protected void AddToCache(string frameHostUid, List<TotalFrame> frames)
        {
            // A second call for the same host keeps the first list and drops the new one.
            if (!Cache.ContainsKey(frameHostUid))
            {
                Cache.Add(frameHostUid, frames);
            }
        }

        protected void AddToCache(FramingHost frameHost)
        {
            var frames = frameHost.GetTotalFramesFromElement();
            if (frames != null)
            {
                AddToCache(frameHost.UniqueId, frames);
            }
        }

        protected bool IsInCache(string frameHostUid)
        {
            return Cache.ContainsKey(frameHostUid);
        }



        public bool ExistInFrame(TotalFrame frame, Element element)
        {
            return _existInFrame(frame, element);
        }

        /// <summary>
        /// Returns null when no cached frame matches; unlike CheckInCache, exceptions from the
        /// predicate propagate.
        /// </summary>
        public TotalFrame GetFrame(Element element)
        {
            return Cache.Values.SelectMany(x => x)
                .FirstOrDefault(x => _existInFrame(x, element));            
        }
    }
}
