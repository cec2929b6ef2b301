/*
 * Serializable entry holding one flag, m_deletedRecord, set false on construction.
 */
using System;

namespace WelveVex
{

    [Serializable]
    public class GlobalAddressListEntry
    {
        public GlobalAddressListEntry()
        {						
            m_deletedRecord = false;
        }

        public bool m_deletedRecord;
    }
}
