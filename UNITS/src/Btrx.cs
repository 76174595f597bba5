/*
 * Estimates a room's temperature from its building elements, read through an open SQLite
 * connection. CalculateBTRX weighs each element's area times U value by what lies beyond it and
 * returns a ratio. CalculateRoomTemperature scales the 20-to-0 degree span by that ratio. A nested
 * query runs on the same connection while the outer reader is still open.
 */
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace UNITS
{
    public static class Btrx
    {
        private readonly static double inTemperature = 20;
        private readonly static double outTemperature = 0;

        public static double CalculateRoomTemperature(SQLiteConnection conn, int roomID)
        {
            // A ratio of 0 gives 20 and 1 gives 0, so 0.25 gives 20 - 0.25*20 = 15.
            return inTemperature - CalculateBTRX(conn, roomID) * (inTemperature - outTemperature);
        }

        public static double CalculateBTRX(SQLiteConnection conn, int roomID)
        {
            double conditionedSum = 0;
            double outwardSum = 0;
            SQLiteCommand cmd = new SQLiteCommand(conn);
            cmd.CommandText = "SELECT E.Sup_est,E.Valore_U,E.Vano_adiacente,ZE.Tipologia from Elementi E inner join Vani V on(V.ID=E.Vano) inner join Zone_energetiche ZE on (ZE.ID=V.ZE) where Vano=@roomID";
            cmd.Parameters.AddWithValue("@roomID", roomID);
            SQLiteDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                // If the room's own zone type is 0 or 1, the ratio is 0 at once, so its
                // temperature is the full 20.
                if (reader.GetInt32(3) == 0 || reader.GetInt32(3) == 1)
                {
                    reader.Close();
                    return 0;

                }
                // An adjacent value of -1 or -2 puts area times U into the outward sum.
                if (reader.GetInt32(2) == -1 || reader.GetInt32(2) == -2)
                {
                    outwardSum += reader.GetFloat(0) * reader.GetFloat(1);
                }
                else
                {
                    SQLiteCommand cmd1 = new SQLiteCommand(conn);
                    cmd1.CommandText = "SELECT ZE.Tipologia from Vani V inner join Zone_energetiche ZE on (ZE.ID=V.ZE) where V.ID=@adjacentID";
                    cmd1.Parameters.AddWithValue("@adjacentID", reader.GetInt32(2));
                    SQLiteDataReader reader1 = cmd1.ExecuteReader();
                    int tipologiaVano = reader1.Read() ? reader1.GetInt32(0) : -1;
                    // Surfaces toward unconditioned rooms, or rooms with no zone row, add to neither sum.
                    if (tipologiaVano == 0 || tipologiaVano == 1)
                        conditionedSum += reader.GetFloat(0) * reader.GetFloat(1);
                    reader1.Close();

                }
            }
            reader.Close();
            // Outward 6 and the other sum 2 give 6/8 = 0.75.
            return outwardSum/(conditionedSum+outwardSum);
        }
    }
}
