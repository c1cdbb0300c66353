/*
 * Runs GenericRepository<AppSetting> on a real SQLite file. The constructor creates a fresh temp
 * folder and Dispose deletes it with all its contents; xUnit builds a new instance for each test,
 * so each test gets its own database. Open connects to the file and creates the table each time,
 * so a second connection reads what the first one wrote.
 */
using System;
using System.IO;
using PelveNix.Mobile.Storage;
using SQLite;
using Xunit;
using ZenteTro.Storage.Models;

namespace ZenteTro.Tests.App
{
    /// <summary>
    /// The settings and connection rows the login and connection jobs keep, on a real SQLite file.
    /// </summary>
    public class StorageTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "zentetro-storage-" + Guid.NewGuid().ToString("N"));

        public StorageTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // The recursive delete runs after each test's connections are disposed by their using
            // blocks.
            Directory.Delete(_folder, true);
        }

        private SQLiteConnection Open()
        {
            // In sqlite-net, the second argument stores DateTime values as ticks.
            var connection = new SQLiteConnection(Path.Combine(_folder, "Lanlalor20Database.db3"), true);
            // In sqlite-net, CreateTable only creates a missing table or adds missing columns, so
            // reopening keeps the rows already written.
            connection.CreateTable<AppSetting>();
            return connection;
        }

        [Fact]
        public void SaveInsertsOrReplacesAndTheRowOutlivesTheConnection()
        {
            var id = AppSettingId.SavedLoginUsername.ToString();
            using (var connection = Open())
            {
                var settings = new GenericRepository<AppSetting>(connection);
                Assert.Null(settings.GetByPk(id));

                settings.Save(new AppSetting { Id = id, Value = "first" });
                // A second Save with the same Id replaces the first row instead of adding one, so
                // the count below stays 1.
                settings.Save(new AppSetting { Id = id, Value = "second" });

                Assert.Equal(1, connection.Table<AppSetting>().Count());
            }

            // A new connection on the same file shows the row reached the file and was not only
            // kept by the first connection.
            using (var connection = Open())
            {
                Assert.Equal("second", new GenericRepository<AppSetting>(connection).GetByPk(id).Value);
            }
        }

        [Fact]
        public void DeleteRemovesOnlyThatRow()
        {
            using (var connection = Open())
            {
                var settings = new GenericRepository<AppSetting>(connection);
                settings.Save(new AppSetting { Id = AppSettingId.SavedLoginUsername.ToString(), Value = "user" });
                settings.Save(new AppSetting { Id = AppSettingId.SavedLoginPassword.ToString(), Value = "secret" });

                // Delete takes the entity, so the row is fetched by its key first.
                settings.Delete(settings.GetByPk(AppSettingId.SavedLoginPassword.ToString()));

                Assert.Null(settings.GetByPk(AppSettingId.SavedLoginPassword.ToString()));
                // The other key's row is left as it was.
                Assert.Equal("user", settings.GetByPk(AppSettingId.SavedLoginUsername.ToString()).Value);
            }
        }
    }
}
