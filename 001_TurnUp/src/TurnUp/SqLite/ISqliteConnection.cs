/*
 * Supplies the SQLiteConnection the app uses for its local database.
 */
using SQLite;

namespace TurnUp.SqLite
{
    public interface ISqliteConnection
    {
        SQLiteConnection GetConnection();
    }
}
