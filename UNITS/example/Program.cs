using System;
using System.Data.SQLite;

namespace UNITS
{
    class Program
    {
        /// Prints a room's temperature-reduction factor and its temperature
        /// <param name="args">The database file, then the room ID</param>
        private static void Main(string[] args)
        {
            int roomID = int.Parse(args[1]);
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + args[0]))
            {
                conn.Open();
                Console.WriteLine("BTRX: " + Btrx.CalculateBTRX(conn, roomID));
                Console.WriteLine("Temperature: " + Btrx.CalculateRoomTemperature(conn, roomID));
            }
        }
    }
}
