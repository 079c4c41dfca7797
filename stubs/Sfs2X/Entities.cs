// Stand-in for the SmartFoxServer 2X client API: the client's view of users, rooms and user variables.
using System.Collections.Generic;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
    public class User
    {
        internal readonly Dictionary<string, UserVariable> variables = new Dictionary<string, UserVariable>();

        internal User(int id, string name, bool isItMe)
        {
            Id = id;
            Name = name;
            IsItMe = isItMe;
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        public bool IsItMe { get; private set; }

        public bool ContainsVariable(string name)
        {
            return variables.ContainsKey(name);
        }

        public UserVariable GetVariable(string name)
        {
            UserVariable v;
            return variables.TryGetValue(name, out v) ? v : null;
        }
    }

    public class Room
    {
        internal readonly List<User> users = new List<User>();

        internal Room(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        public List<User> UserList
        {
            get { return new List<User>(users); }
        }

        public User GetUserById(int id)
        {
            return users.Find(u => u.Id == id);
        }
    }
}

namespace Sfs2X.Entities.Variables
{
    public interface UserVariable
    {
        string Name { get; }
        object Value { get; }
        string GetStringValue();
    }

    public class SFSUserVariable : UserVariable
    {
        public SFSUserVariable(string name, object val)
        {
            Name = name;
            Value = val;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }

        public string GetStringValue()
        {
            return Value as string;
        }
    }
}
