using System;
using System.Text;
using System.Net.Mail;
using System.Collections;
using System.Collections.Generic;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.IO;

namespace WelveVex
{
    /// <summary>
    /// Contains all the information for a ZallaLio Account that wants to use the FreeBusy service
    /// </summary>
    public class FreeBusyAccount
    {
        /// <summary>
        /// The three update types that are used 
        /// </summary>
        public enum UpdateType {Always, Prompt, Never};


        private Uri _serverAddress;
        private string _domain;
        private UpdateType _update;
        private Hashtable _credentials = new Hashtable(); // use usernames as keys and passwords as values

        public FreeBusyAccount()
        {
        }

        /// <summary>
        /// Property that controls the address for the machine. This should NOT include anything but the protocol and server name
        /// </summary>
        public Uri ServerAddress
        {
            get {return _serverAddress;}
            set {_serverAddress = value;}
        }

        /// <summary>
        /// Property that holds the domain of the service
        /// </summary>
        public string Domain
        {
            get {return _domain;}
            set {_domain = value;}
        }

        /// <summary>
        /// Property that holds the UpdateType for a given server
        /// </summary>
        public UpdateType Update
        {
            get {return _update;}
            set {_update = value;}
        }

        /// <summary>
        /// Property that holds the Hashtable of usernames and keys
        /// </summary>
        public Hashtable Credentials
        {
            get {return _credentials;}
        }

        /// <summary>
        /// Does all the work of creating a hashtable of FreeBusyAccounts from the accounts that are being synced
        /// </summary>
        public static Hashtable BuildHashtable(SyncInfoCollection accounts)
        {
            Hashtable table = new Hashtable();
            foreach (SyncInfo info in accounts)
            {
                string domain = info.Username.Substring(info.Username.IndexOf("@") + 1);
                // One account per domain: the first entry seen for a domain sets its server
                // address, and later ones only add credentials.
                if (!table.Contains(domain))
                {
                    FreeBusyAccount freeBusy = new FreeBusyAccount();
                    freeBusy.Domain = domain;
                    // A null or malformed Url throws out of BuildHashtable.
                    freeBusy.ServerAddress = new Uri(info.Url);
                    freeBusy.Update = FreeBusyAccount.UpdateType.Always;
                    table.Add(domain, freeBusy);
                }
                FreeBusyAccount account = table[domain] as FreeBusyAccount;
                // A repeated username keeps the password it was first added with.
                if (!account.Credentials.Contains(info.Username))
                {
                    account.Credentials.Add(info.Username, info.Password);
                }
            }
            return table;
        }


        /// <summary>
        /// Goes out to the ZallaLio server and returns an array of DateTimes that specify the dates and times when all the accounts are busy
        /// </summary>
        /// <returns>
        ///  Returns a <c>SortedList</c> where each start date is the key and the end date is the value
        /// </returns>
        public SortedList GetBusyBlocks(string lookup)
        {
            ServiceWrapper wrapper = new ServiceWrapper(_serverAddress);

            ArrayList usernames = new ArrayList();
            ArrayList passwords = new ArrayList();

            IDictionaryEnumerator enumerator = _credentials.GetEnumerator();
            // Both lists are filled in one pass, so position i in each belongs to the same
            // credential.
            while (enumerator.MoveNext())
            {
                usernames.Add(enumerator.Key);
                passwords.Add(enumerator.Value);
            }

            DateTime[] result = null;
            // Any service failure leaves result null, which yields an empty list, the same as
            // having no busy time.
            try
            {
                result = wrapper.Service.FreeBusy(usernames.ToArray(typeof(string)) as string[], passwords.ToArray(typeof(string)) as string[], lookup);
            }
            catch (Exception)
            {
                // ignore exceptions
            }

            SortedList list = new SortedList();
            if (result != null)
            {
                // The result is flat start/end pairs, e.g. [s0, e0, s1, e1] gives s0 -> e0 and s1
                // -> e1.
                for (int i = 0; i < result.Length; i += 2)
                {
                    list.Add(result[i], result[i+1]);
                }
            }
            return list;
        }




        /// <summary>
        /// Gets the Uri that is required for creating a Busy Information file at the server
        /// </summary>
        public Uri GetFreeBusyUri(string lookup)
        {
            UriBuilder builder = new UriBuilder(_serverAddress);
            if (!builder.Path.EndsWith("/"))
            {
                builder.Path += "/";
            }

            builder.Path += "FreeBusy/Default.aspx";

            IDictionaryEnumerator enumerator = _credentials.GetEnumerator();
            string usernames = string.Empty;
            string passwords = string.Empty;
            bool first = true;
            while (enumerator.MoveNext())
            {
                if (!first)
                {
                    usernames += "|";
                    passwords += "|";
                }
                string user = enumerator.Key as string;
                string pass = enumerator.Value as string;
                // Base64 output never contains "|", so the separator can't appear inside a name or
                // password; EscapeDataString then escapes the Base64 "+", "/" and "=".
                usernames += Convert.ToBase64String(Encoding.UTF8.GetBytes(user));
                passwords += Convert.ToBase64String(Encoding.UTF8.GetBytes(pass));
                first = false;
            }

            string query = "Username=" + Uri.EscapeDataString(usernames) + "&Password=" + Uri.EscapeDataString(passwords) + "&Lookup=" + Uri.EscapeDataString(lookup);
            builder.Query = query;
            return builder.Uri;
        }

        public bool ServerSupportsFreeBusy
        {
            get
            {
                // Each read creates a fresh server object from the address; nothing is cached.
                IZallaLioServer server = ServerManager.CreateServer(_serverAddress);
                return (server != null) && (server.FreeBusyEnabled);
            }
        }

        public string ErrorMessage
        {
            get
            {
                IZallaLioServer server = ServerManager.CreateServer(_serverAddress);
                // A null server is reported as a failed connection.
                return (server != null) ? server.ErrorMessage : "Could not connect - ZallaLio 3.1 or greater required";
            }
        }
    }
}
