// Stand-in for the Xbox One users plug-in (namespace Users): no one is signed in unless the host adds a user.
using System.Collections.Generic;

namespace Users
{
    public class User
    {
        public User(string gameDisplayName)
        {
            GameDisplayName = gameDisplayName;
        }

        public string GameDisplayName { get; }
    }

    public static class UsersManager
    {
        public static List<User> Users { get; } = new List<User>();

        public static bool IsSomeoneSignedIn => Users.Count > 0;

        public static void RefreshUsersList()
        {
        }

        public static User AddUser(string gameDisplayName)
        {
            var user = new User(gameDisplayName);
            Users.Add(user);
            return user;
        }

        public static void Clear() => Users.Clear();
    }

    public class Picture
    {
        public enum Size { Size_64x64, Size_208x208, Size_424x424, Size_1080x1080 }

        public static int GetDimension(Size size) => new[] { 64, 208, 424, 1080 }[(int)size];
    }
}
