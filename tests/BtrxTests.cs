/*
 * Checks both Btrx results for a room against a fresh SQLite database built from schema.sql plus
 * the Rooms rows. Each theory case opens its own in-memory connection, loads the schema and rows
 * in one command, then asserts the factor and the temperature.
 */
using System;
using System.Data.SQLite;
using System.IO;
using Xunit;

namespace UNITS
{
    public class BtrxTests
    {
        // Room 1 lies in an unconditioned zone: area x U is 10 toward the outside and the ground,
        // 30 toward room 2 (conditioned) and 8 toward room 3 (unconditioned), so 10/40.
        const string Rooms =
            "INSERT INTO Zone_energetiche VALUES (1, 2), (2, 0);" +
            "INSERT INTO Vani VALUES (1, 1), (2, 2), (3, 1);" +
            "INSERT INTO Elementi (Vano, Sup_est, Valore_U, Vano_adiacente) VALUES" +
            " (1, 10, 0.5, -1), (1, 4, 1.25, -2), (1, 30, 1, 2), (1, 8, 1, 3), (2, 6, 1, -1);";

        [Theory]
        [InlineData(1, 0.25, 15)]
        [InlineData(2, 0, 20)]
        public void FactorAndTemperatureOfARoom(int roomID, double factor, double temperature)
        {
            // An in-memory database lasts only as long as this connection, so each case starts
            // empty.
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=:memory:"))
            {
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand(conn);
                // schema.sql must sit in the test output directory, and it runs before the inserts
                // so the tables exist.
                cmd.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql")) + Rooms;
                cmd.ExecuteNonQuery();
                Assert.Equal(factor, Btrx.CalculateBTRX(conn, roomID));
                Assert.Equal(temperature, Btrx.CalculateRoomTemperature(conn, roomID));
            }
        }
    }
}
