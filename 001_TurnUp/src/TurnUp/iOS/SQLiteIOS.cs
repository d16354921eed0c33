using System.IO;
using SQLite;
using TurnUp.SqLite;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Dependency(typeof(TurnUp.iOS.SQLiteIOS))]
namespace TurnUp.iOS
{
    /// <summary>
    /// The app's database: one SQLite file in the app's Library folder (FileSystem.AppDataDirectory).
    /// </summary>
    public class SQLiteIOS : ISqliteConnection
    {
        public SQLiteConnection GetConnection() => new SQLiteConnection(Path.Combine(FileSystem.AppDataDirectory, "TurnUp.db3"));
    }
}
