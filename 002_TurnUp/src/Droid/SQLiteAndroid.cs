using System.IO;
using SQLite;
using TurnUp.SqLite;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Dependency(typeof(TurnUp.Droid.SQLiteAndroid))]
namespace TurnUp.Droid
{
    /// <summary>
    /// The app's database: one SQLite file in the app's private data folder.
    /// </summary>
    public class SQLiteAndroid : ISqliteConnection
    {
        public SQLiteConnection GetConnection()
        {
            var path = Path.Combine(FileSystem.AppDataDirectory, "TurnUp.db3");
            return new SQLiteConnection(path);
        }
    }
}
