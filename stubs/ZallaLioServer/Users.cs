// Stand-in for the ZallaLio server: its users (e-mail address and password), read from a file
// with one "address password" pair a line.
namespace ZallaLioServer
{
	public class Users
	{
		private readonly Dictionary<string, string> _passwords = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public Users(string path)
		{
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 2)
				{
					_passwords[parts[0]] = parts[1];
				}
			}
		}

		public IEnumerable<string> Names
		{
			get { return _passwords.Keys; }
		}

		public bool Exists(string name)
		{
			return name != null && _passwords.ContainsKey(name);
		}

		public bool Check(string name, string password)
		{
			return Exists(name) && _passwords[name] == password;
		}
	}
}
