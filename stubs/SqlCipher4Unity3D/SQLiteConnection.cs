// Stand-in for SqlCipher4Unity3D.SQLiteConnection (the SQLCipher build of sqlite-net for Unity, not
// available here): hands on to the served package sqlite-net-pcl (SQLite.SQLiteConnection). Plain
// SQLite has no cipher, so the password is accepted and ignored and the file is not encrypted.
namespace SqlCipher4Unity3D
{
    public class SQLiteConnection : SQLite.SQLiteConnection
    {
        public SQLiteConnection(string databasePath, string password, SQLiteOpenFlags openFlags)
            : base(databasePath, (SQLite.SQLiteOpenFlags)openFlags)
        {
        }

        public SQLite.CreateTableResult CreateTable(System.Type type, CreateFlags createFlags)
        {
            return CreateTable(type, (SQLite.CreateFlags)createFlags);
        }
    }
}
