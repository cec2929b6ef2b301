/*
 * Links one item's ZallaLio guid and hash to its Outlook guid and hash, tagged with a GuidMapType
 * and keyed by a meta guid.
 */
using System;

namespace WelveVex
{
	public class GuidMap
	{
		public string                   ZallaLioGuid;
		public string					ZallaLioHash;
		public string                   OutlookGuid;
		public string					OutlookHash;
		private string                  _MetaGuid;
		public GuidMapType              Type;

		public string MetaGuid
		{
			get
			{
				// Lazy: a map read before any set gets a fresh random guid, which then stays
				// fixed.
				if(_MetaGuid == null)
					_MetaGuid = Guid.NewGuid().ToString();

				return _MetaGuid;
			}
			set
			{
				_MetaGuid = value;
			}
		}
	}
}
