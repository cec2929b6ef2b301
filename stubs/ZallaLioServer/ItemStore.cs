// Stand-in for the ZallaLio server: the items of each owner's folders, kept in memory for the
// server's life. An item is its key and value arrays (values base64, as the add-in sends them),
// found by the guid carried in its "guid" value, with a hash of its content.
using System.Security.Cryptography;
using System.Text;

namespace ZallaLioServer
{
	public enum Kind
	{
		Contact,
		Calendar,
		Task,
		Note
	}

	public class StoredItem
	{
		public string Guid;
		public string Hash;
		public string[] Key;
		public string[] Val;

		/// <summary>
		/// The decoded value of a key, or null.
		/// </summary>
		public string Value(string key)
		{
			int index = Array.IndexOf(Key, key);
			return index < 0 || index >= Val.Length ? null : Encoding.UTF8.GetString(Convert.FromBase64String(Val[index]));
		}
	}

	public class ItemStore
	{
		private readonly Dictionary<string, List<StoredItem>> _folders = new Dictionary<string, List<StoredItem>>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Stores the item under the guid it carries, a new one when that is empty, replacing an
		/// item with the same guid. Returns the hash of its content.
		/// </summary>
		public string Add(string owner, Kind kind, string[] key, string[] val)
		{
			List<string> keys = new List<string>(key ?? new string[0]);
			List<string> vals = new List<string>(val ?? new string[0]);
			int index = keys.IndexOf("guid");
			if (index < 0 || index >= vals.Count)
			{
				keys.Add("guid");
				vals.Add(string.Empty);
				index = keys.Count - 1;
			}
			string guid = Encoding.UTF8.GetString(Convert.FromBase64String(vals[index]));
			if (guid.Length == 0)
			{
				guid = System.Guid.NewGuid().ToString();
				vals[index] = Convert.ToBase64String(Encoding.UTF8.GetBytes(guid));
			}
			StoredItem item = new StoredItem { Guid = guid, Key = keys.ToArray(), Val = vals.ToArray() };
			StringBuilder content = new StringBuilder();
			for (int i = 0; i < item.Key.Length; i++)
			{
				content.Append(item.Key[i]).Append('=').Append(i < item.Val.Length ? item.Val[i] : string.Empty).Append('\n');
			}
			item.Hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(content.ToString()))).Substring(0, 16);
			lock (_folders)
			{
				List<StoredItem> folder = Folder(owner, kind);
				folder.RemoveAll(i => i.Guid == guid);
				folder.Add(item);
			}
			return item.Hash;
		}

		public bool Delete(string owner, Kind kind, string guid)
		{
			lock (_folders)
			{
				return Folder(owner, kind).RemoveAll(i => i.Guid == guid) > 0;
			}
		}

		public StoredItem Get(string owner, Kind kind, string guid)
		{
			lock (_folders)
			{
				return Folder(owner, kind).Find(i => i.Guid == guid);
			}
		}

		public StoredItem[] List(string owner, Kind kind)
		{
			lock (_folders)
			{
				return Folder(owner, kind).ToArray();
			}
		}

		private List<StoredItem> Folder(string owner, Kind kind)
		{
			string name = owner + "/" + kind;
			if (!_folders.TryGetValue(name, out List<StoredItem> folder))
			{
				folder = new List<StoredItem>();
				_folders[name] = folder;
			}
			return folder;
		}
	}
}
