/*
 * Stores device readings in one SQLite file in the program's base directory, with one table per
 * calendar month named history_ plus the four-digit year and two-digit month, and reads, exports
 * and deletes them by time range, month or device address. Save creates the month's table when
 * needed before it inserts. Queries first list every month between the two bounds and skip months
 * whose table is absent, so reading never creates tables. Each database step opens its own
 * connection inside the shared lock, so calls from different threads run one at a time. Timestamps
 * are kept as round-trip text, and range filters compare that text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data.SQLite;
using ClosedXML.Excel;
using System.Globalization;

namespace FENDARIA
{
    public class HistoryManager
    {
        /// <summary>
        /// Built from the application's base directory rather than the working directory, so the
        /// file location does not depend on how the program was started.
        /// </summary>
        private readonly string _dbPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "device_history.db");
        /// <summary>
        /// Shared by every method that opens a connection. Save takes it twice in turn, once inside
        /// EnsureTable and once for the insert, and does not hold it across both.
        /// </summary>
        private readonly object _lock = new object();


        public HistoryManager()
        {
            // Only the file is created here; month tables appear on the first Save that falls in
            // their month.
            EnsureDatabase();
        }

        /// <summary>
        /// 保证数据库文件存在
        /// </summary>
        private void EnsureDatabase()
        {
            // An existing file is left untouched, so tables from earlier runs survive a restart.
            if (!File.Exists(_dbPath))
            {
                SQLiteConnection.CreateFile(_dbPath);
            }
        }

        /// <summary>
        /// 获取指定时间对应的表名
        /// </summary>
        private string GetTableName(DateTime time)
        {
            // Only the year and month of the value are used, with no time-zone conversion, so
            // every moment in one month maps to the same table.
            return $"history_{time:yyyyMM}";
        }

        /// <summary>
        /// 确保表存在
        /// </summary>
        private void EnsureTable(DateTime time)
        {
            string tableName = GetTableName(time);
            lock (_lock)
            {
                using (var conn = new SQLiteConnection($"Data Source={_dbPath}"))
                {
                    conn.Open();
                    using (var cmd = conn.CreateCommand())
                    {
                        // Unit is the current's unit of the reading: 0 mA, 1 A.
                        cmd.CommandText = $"CREATE TABLE IF NOT EXISTS {tableName} (Timestamp TEXT, Address INTEGER, RValue REAL, IValue REAL, Unit INTEGER)";
                        // IF NOT EXISTS makes this a no-op for a month that already has its table,
                        // which is why Save can run it for every record.
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// 保存一条记录到对应月表
        /// </summary>
        public void Save(DeviceHistoryRecord record)
        {
            // The table follows the record's own timestamp, not the current time, so a record
            // stamped in an earlier month goes into that month's table.
            string tableName = GetTableName(record.Timestamp);
            EnsureTable(record.Timestamp);

            lock (_lock)
            {
                using (var conn = new SQLiteConnection($"Data Source={_dbPath}"))
                {
                    conn.Open();
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = $"INSERT INTO {tableName} (Timestamp, Address, RValue, IValue, Unit) VALUES (@ts, @addr, @rval, @ival, @unit)";
                        cmd.Parameters.AddWithValue("@ts", record.Timestamp.ToString("o")); // ISO8601 精确到毫秒
                        cmd.Parameters.AddWithValue("@addr", record.Address);
                        cmd.Parameters.AddWithValue("@rval", record.RValue);
                        cmd.Parameters.AddWithValue("@ival", record.IValue);
                        cmd.Parameters.AddWithValue("@unit", record.Unit);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// 按时间查询，自动汇总所有相关月表的历史记录
        /// </summary>
        public List<DeviceHistoryRecord> QueryByTimeRange(DateTime start, DateTime end, byte? address = null, byte? unit = null)
        {
            var records = new List<DeviceHistoryRecord>();
            // Both bounds are reduced to their month, so a range from mid-November to early
            // February visits four tables; rows outside the exact bounds are dropped by the WHERE
            // clause.
            var months = GetMonthRange(start, end); // 涵盖时间范围的月列表

            lock (_lock)
            {
                using (var conn = new SQLiteConnection($"Data Source={_dbPath}"))
                {
                    conn.Open();
                    foreach (var month in months)
                    {
                        string tableName = GetTableName(month);
                        // A month without a table is skipped instead of failing the SELECT, so a
                        // range may reach into months that were never written.
                        if (!TableExists(conn, tableName)) continue;

                        using (var cmd = conn.CreateCommand())
                        {
                            // The time condition is always present. Address and unit are added
                            // only when given, and their parameters are added below under the same
                            // tests, so the SQL and its parameters stay in step.
                            var conditions = new List<string>();
                            conditions.Add("Timestamp BETWEEN @start AND @end");
                            if (address.HasValue) conditions.Add("Address = @addr");
                            if (unit.HasValue) conditions.Add("Unit = @unit");

                            // Each table is sorted newest first on its own, but months are visited
                            // oldest first. A range over two months therefore returns the earlier
                            // month's rows, newest first, and then the later month's rows, newest
                            // first.
                            cmd.CommandText = $"SELECT Timestamp, Address, RValue, IValue, Unit FROM {tableName} WHERE {string.Join(" AND ", conditions)} ORDER BY Timestamp DESC";

                            // The bounds use the same round-trip format as the stored timestamps,
                            // so BETWEEN compares text and includes both ends.
                            cmd.Parameters.AddWithValue("@start", start.ToString("o"));
                            cmd.Parameters.AddWithValue("@end", end.ToString("o"));
                            if (address.HasValue) cmd.Parameters.AddWithValue("@addr", address.Value);
                            if (unit.HasValue) cmd.Parameters.AddWithValue("@unit", unit.Value);

                            using (var reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // RoundtripKind restores the stored DateTimeKind.
                                    // Convert.ToByte throws for a stored address outside 0 to 255.
                                    records.Add(new DeviceHistoryRecord
                                    {
                                        Timestamp = DateTime.Parse(reader.GetString(0), null, DateTimeStyles.RoundtripKind),
                                        Address = Convert.ToByte(reader.GetInt32(1)),
                                        RValue = reader.GetDouble(2),
                                        IValue = reader.GetDouble(3),
                                        Unit = reader.GetInt32(4),
                                    });
                                }
                            }
                        }
                    }
                }
            }

            // An empty list, never null, when no month has a table or no row matches.
            return records;
        }
        /// <summary>
        /// 通过年和月查询数据
        /// </summary>
        public List<DeviceHistoryRecord> QueryByTimeRangeByYearAndMonth(int year, int month, byte? address = null, byte? unit = null)
        {
            // 获取该月的第一天和最后一天
            DateTime start = new DateTime(year, month, 1);
            // Midnight on the first of the next month minus one tick is the last tick of this
            // month; for month 12, AddMonths rolls into the next year. An invalid year or month
            // throws from the DateTime constructor.
            DateTime end = new DateTime(year, month, 1).AddMonths(1).AddTicks(-1);

            // 返回指定月份的记录
            return QueryByTimeRange(start, end, address, unit);
        }
        /// <summary>
        /// 获取时间范围内的所有月份
        /// </summary>
        private List<DateTime> GetMonthRange(DateTime start, DateTime end)
        {
            var list = new List<DateTime>();
            // Both ends are snapped to the first of their month, so a cursor stepping by whole
            // months lands exactly on the last one. If end's month is earlier than start's, the
            // list is empty. Example: the 15th of November to the 3rd of the next February gives
            // November, December, January and February.
            var cursor = new DateTime(start.Year, start.Month, 1);
            var last = new DateTime(end.Year, end.Month, 1);
            while (cursor <= last)
            {
                list.Add(cursor);
                cursor = cursor.AddMonths(1);
            }
            return list;
        }

        /// <summary>
        /// 检查表是否存在
        /// </summary>
        private bool TableExists(SQLiteConnection conn, string tableName)
        {
            using (var cmd = conn.CreateCommand())
            {
                // The name is bound as a parameter and matched exactly; only an object of type
                // table counts, not a view or index with that name.
                cmd.CommandText = "SELECT name FROM sqlite_master WHERE type='table' AND name=@name";
                cmd.Parameters.AddWithValue("@name", tableName);
                using (var reader = cmd.ExecuteReader())
                {
                    // True as soon as one row comes back.
                    return reader.Read();
                }
            }
        }
        /// <summary>
        /// 导出为CSV
        /// </summary>
        public void ExportToCsv(string filePath, DateTime start, DateTime end, byte? address = null)
        {
            // No unit filter is passed, so rows of every unit are exported.
            var records = QueryByTimeRange(start, end, address);
            using (var writer = new StreamWriter(filePath))
            {
                // Only time, address and RValue are written; IValue and Unit are left out.
                writer.WriteLine("Timestamp,Address,RValue");
                foreach (var r in records)
                {
                    // The value is written with the invariant culture, so a comma-decimal locale
                    // adds no extra CSV column.
                    writer.WriteLine($"{r.Timestamp:o},{r.Address},{r.RValue.ToString(CultureInfo.InvariantCulture)}");
                }
            }
        }
        /// <summary>
        /// 导出为Excel
        /// </summary>
        public void ExportToExcel(string filePath, List<DeviceHistoryRecord> records)
        {
            // Unlike the CSV export, this takes the records directly, so any list in any order can
            // be written; ExportToExcelWithConditions supplies a queried one.
            using (var workbook = new XLWorkbook())
            {
                var worksheet = workbook.Worksheets.Add("历史记录");

                // 写表头
                worksheet.Cell(1, 1).Value = LanguageManager.GetString("FormHistory_Colums_Time");
                worksheet.Cell(1, 2).Value = LanguageManager.GetString("FormHistory_Colums_Addr");
                worksheet.Cell(1, 3).Value = LanguageManager.GetString("FormHistory_Colums_RValue");
                worksheet.Cell(1, 4).Value = LanguageManager.GetString("FormHistory_Colums_Unit");

                // 写数据
                for (int i = 0; i < records.Count; i++)
                {
                    var r = records[i];
                    // Data starts on row 2, below the header. Timestamps are written as text to
                    // whole seconds, so the milliseconds kept in the database are dropped here.
                    worksheet.Cell(i + 2, 1).Value = r.Timestamp.ToString("yyyy-MM-dd HH:mm:ss");
                    worksheet.Cell(i + 2, 2).Value = r.Address;
                    worksheet.Cell(i + 2, 3).Value = r.RValue;
                    // Every row gets the same fixed symbol here; the record's Unit field is not
                    // read.
                    worksheet.Cell(i + 2, 4).Value = "Ω";
                }

                // Sizing runs after all rows are written, so each width fits that column's longest
                // value.
                worksheet.Columns().AdjustToContents();
                workbook.SaveAs(filePath);
            }
        }

        /// <summary>
        /// 按满足条件地址或日期和时间
        /// </summary>
        /// <param name="filePath">导出 excel 保存路径</param>
        /// <param name="address">地址</param>
        /// <param name="start">开始日期</param>
        /// <param name="end">结束日期</param>
        public void ExportToExcelWithConditions(string filePath,DateTime start, DateTime  end, byte? address = null)
        {
            // No unit filter is passed, and the rows keep the order QueryByTimeRange gives.
            List<DeviceHistoryRecord> records = QueryByTimeRange(start, end, address);
            ExportToExcel(filePath, records);
        }



        /// <summary>
        /// 获取给定时间范围内已存在的月份数据表(一个月一个数据库)
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public List<DateTime> GetMonthsWithData(DateTime start, DateTime end)
        {
            // A month counts as soon as its table exists, even if none of its rows fall within the
            // range, because no rows are read. Months are returned oldest first.
            var result = new List<DateTime>();
            var months = GetMonthRange(start, end);

            lock (_lock)
            {
                using (var conn = new SQLiteConnection($"Data Source={_dbPath}"))
                {
                    conn.Open();
                    foreach (var month in months)
                    {
                        string tableName = GetTableName(month);
                        if (TableExists(conn, tableName))
                        {
                            result.Add(month);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 获取给定时间范围内已存在的月份数据表(一个月一个数据库)
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns></returns>
        public List<int> GetMonthsWithDataReturnNumber(DateTime start, DateTime end)
        {
            var result = new List<int>();
            var months = GetMonthRange(start, end);

            lock (_lock)
            {
                using (var conn = new SQLiteConnection($"Data Source={_dbPath}"))
                {
                    conn.Open();
                    foreach (var month in months)
                    {
                        string tableName = GetTableName(month);
                        if (TableExists(conn, tableName))
                        {
                            // Only the month number is kept. Over a range that spans two years,
                            // the same number can appear twice.
                            result.Add(month.Month);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 按年检索有数据的月份。 ---> GetMonthsWithData 的简化版本
        /// </summary>
        /// <param name="year"></param>
        /// <returns></returns>
        public List<DateTime> GetMonthsWithDataByYear(int year)
        {
            // Midnight on the 31st of December is enough as the end, because GetMonthRange keeps
            // only its year and month.
            return GetMonthsWithData(new DateTime(year, 1, 1), new DateTime(year, 12, 31));
        }
        /// <summary>
        /// 按年检索有数据的月份月份数（一个月一个数据库）。  ---> GetMonthsWithDataReturnNumber 的简化版本
        /// </summary>
        /// <param name="year"></param>
        /// <returns></returns>
        public List<int> GetMonthsWithDataByYearReturnNumber(int year)
        {
            return GetMonthsWithDataReturnNumber(new DateTime(year, 1, 1), new DateTime(year, 12, 31));
        }

        /// <summary>
        // 查询指定时间范围内的前100条数据。
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="address"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public List<DeviceHistoryRecord> GetTop100Records(DateTime start, DateTime end, byte? address = null, byte? unit = null)
        {
            var result = new List<DeviceHistoryRecord>();

            // 获取实际存在的月份表 并且 时间范围内的 月份
            List<DateTime> existingMonths = GetMonthsWithData(start, end);

            lock (_lock)
            {
                using (var conn = new SQLiteConnection($"Data Source={_dbPath}"))
                {
                    conn.Open();

                    // 从月份数据的数据库中获取前100条条数据（从最新的月份开始）
                    foreach (DateTime month in existingMonths.OrderByDescending(m => m))
                    {
                        var tableName = GetTableName(month);
                        using (var cmd = conn.CreateCommand())
                        {
                            var conditions = new List<string> { "Timestamp BETWEEN @start AND @end" };
                            if (address.HasValue) conditions.Add("Address = @addr");
                            if (unit.HasValue) conditions.Add("Unit = @unit");

                            // Each month is capped at 100 rows, and months are visited newest
                            // first, so the result is the newest 100 of the whole range.
                            cmd.CommandText = $@"
                                SELECT Timestamp, Address, RValue, IValue, Unit
                                FROM {tableName}
                                WHERE {string.Join(" AND ", conditions)}
                                ORDER BY Timestamp DESC
                                LIMIT 100;";

                            cmd.Parameters.AddWithValue("@start", start.ToString("o"));
                            cmd.Parameters.AddWithValue("@end", end.ToString("o"));
                            if (address.HasValue) cmd.Parameters.AddWithValue("@addr", address.Value);
                            if (unit.HasValue) cmd.Parameters.AddWithValue("@unit", unit.Value);

                            using (var reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    result.Add(new DeviceHistoryRecord
                                    {
                                        Timestamp = DateTime.Parse(reader.GetString(0), null, DateTimeStyles.RoundtripKind),
                                        Address = Convert.ToByte(reader.GetInt32(1)),
                                        RValue = reader.GetDouble(2),
                                        IValue = reader.GetDouble(3),
                                        Unit = reader.GetInt32(4),
                                    });
                                }
                            }
                        }

                        // Checked only after a whole month, so the list can pass 100; for example,
                        // 60 rows from the newest month and then 100 from the month before give
                        // 160.
                        if (result.Count >= 100)
                            break;
                    }
                }
            }

            // Trims to 100. Both the months and the rows within each month are newest first, so
            // these are the newest 100.
            return result.Take(100).ToList();
        }

        /// <summary>
        /// 查询一整年中的前100条数据
        /// </summary>
        /// <param name="year"></param>
        /// <param name="address"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public List<DeviceHistoryRecord> GetYearTop100Records(int year, byte? address = null, byte? unit = null)
        {
            DateTime start = new DateTime(year, 1, 1);
            // The 31st of December plus one day is the 1st of January of the next year; one tick
            // less is the last tick of the given year.
            DateTime end = new DateTime(year, 12, 31).AddDays(1).AddTicks(-1);

            return GetTop100Records(start, end, address, unit);
        }

        /// <summary>
        /// 删除指定月的数据表。
        /// </summary>
        /// <param name="month"></param>
        public void DeleteMonth(DateTime month)
        {
            string tableName = GetTableName(month);

            lock (_lock)
            {
                using (var conn = new SQLiteConnection($"Data Source={_dbPath}"))
                {
                    conn.Open();
                    using (var cmd = conn.CreateCommand())
                    {
                        // IF EXISTS makes deleting a month without a table a no-op. The whole
                        // month is removed, and a later Save in that month creates an empty table
                        // again.
                        cmd.CommandText = $"DROP TABLE IF EXISTS {tableName};";
                        cmd.ExecuteNonQuery();
                    }
                }
            }

            // Logged whether or not the table existed.
            Console.WriteLine($"数据表 {tableName} 已删除");
        }

        /// <summary>
        /// 删除指定月的数据库。
        /// </summary>
        /// <param name="month"></param>
        public void DeleteDataByYearAndMonth(int year, int month)
        {
            DeleteMonth(new DateTime(year, month, 1));
        }

        /// <summary>
        /// 删除某个月的特定设备数据
        /// </summary>
        public void DeleteDeviceDataInMonth(DateTime month, byte deviceAddress)
        {
            string tableName = GetTableName(month);

            lock (_lock)
            {
                using (var conn = new SQLiteConnection($"Data Source={_dbPath}"))
                {
                    conn.Open();
                    using (var cmd = conn.CreateCommand())
                    {
                        // 如果表存在才做删除
                        if (!TableExists(conn, tableName))
                        {
                            Console.WriteLine($"{tableName} 表不存在");
                            return;
                        }

                        cmd.CommandText = $"DELETE FROM {tableName} WHERE Address = @address;";
                        cmd.Parameters.AddWithValue("@address", deviceAddress);

                        // The count of deleted rows, zero when that device has none in the month.
                        // The table remains even if it is left empty.
                        int affectedRows = cmd.ExecuteNonQuery();
                        Console.WriteLine($"删除 {tableName} 表中地址为 {deviceAddress} 的记录共 {affectedRows} 条");
                    }
                }
            }
        }

        /// <summary>
        /// 删除某年月的特定设备数据
        /// </summary>
        public void DeleteDeviceDataInMonthNum(int year, int month, byte deviceAddress)
        {
            // Only the year and month matter; day 1 is valid in every month.
            var time = new DateTime(year, month, 1);
            DeleteDeviceDataInMonth(time, deviceAddress);
        }
    }

}
