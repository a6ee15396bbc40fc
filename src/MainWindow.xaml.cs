/*
 * Main window that shows four tables of the ЖЭК database in grids and opens Add windows for new
 * rows. It deletes the selected row of the active tab and exports a tab's data to an .xlsx file.
 * Every database action opens a fresh connection from the settings connection string. The
 * Residents and Requests grids show joined columns (address, name, service name) rather than raw
 * foreign keys. The active tab's header text selects the table for delete and export, so the
 * headers must match the table names exactly. Grids change only when the constructor or
 * RefreshButton_Click reloads them.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using ClosedXML.Excel;
using Microsoft.Win32;
using System;

namespace lr26
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        SqlConnection connection = new SqlConnection("Data Source=ZZZ\\SQLEXPRESS;Initial Catalog=ЖЭК;Integrated Security=True");

        public MainWindow()
        {
            InitializeComponent();
            // All four queries run on one open connection. Each grid is bound to the DefaultView
            // of its own new DataTable.
            using (SqlConnection connection = new SqlConnection(Properties.Settings.Default.ЖЭКConnectionString))
            {
                connection.Open();
                SqlDataAdapter adapter = new SqlDataAdapter("SELECT * FROM Дома", connection);
                DataTable dataTable = new DataTable();
                adapter.Fill(dataTable);
                HousesDataGrid.ItemsSource = dataTable.DefaultView;
                // The inner join shows the house address in place of ID_дома and keeps ID_жильца,
                // which DeleteButton_Click uses as the key. A resident whose ID_дома has no
                // matching house is left out of the grid.
                adapter = new SqlDataAdapter(@"SELECT Жильцы.ID_жильца, Жильцы.ФИО, Дома.Адрес, Жильцы.Номер_квартиры FROM Жильцы INNER JOIN Дома ON Жильцы.ID_дома = Дома.ID_дома", connection);
                dataTable = new DataTable();
                adapter.Fill(dataTable);
                ResidentsDataGrid.ItemsSource = dataTable.DefaultView;
                adapter = new SqlDataAdapter("SELECT * FROM ВидыОбслуживания", connection);
                dataTable = new DataTable();
                adapter.Fill(dataTable);
                ServicesDataGrid.ItemsSource = dataTable.DefaultView;
                // Two inner joins replace the resident and service IDs with ФИО and
                // Название_услуги. A request whose resident or service is missing does not appear,
                // and ID_заявки stays for deletion.
                adapter = new SqlDataAdapter("SELECT Заявки.ID_заявки, Жильцы.ФИО, ВидыОбслуживания.Название_услуги, Заявки.Дата_заявки FROM Заявки INNER JOIN Жильцы ON Заявки.ID_жильца = Жильцы.ID_жильца INNER JOIN ВидыОбслуживания ON Заявки.ID_услуги = ВидыОбслуживания.ID_услуги", connection);
                dataTable = new DataTable();
                adapter.Fill(dataTable);
                RequestsDataGrid.ItemsSource = dataTable.DefaultView;
            }
        }

        /// <summary>
        /// Show opens the Add window without blocking, so several can be open at once. Rows added
        /// there appear in the grids only after Refresh.
        /// </summary>
        private void LoadHousesButton_Click(object sender, RoutedEventArgs e)
        {
            Add cAdd = new Add(1);
            cAdd.Show();
        }
        private void LoadResidentsButton_Click(object sender, RoutedEventArgs e)
        {
            Add cAdd = new Add(2);
            cAdd.Show();
        }
        private void LoadServicesButton_Click(object sender, RoutedEventArgs e)
        {
            Add cAdd = new Add(3);
            cAdd.Show();
        }
        private void LoadRequestsButton_Click(object sender, RoutedEventArgs e)
        {
            Add cAdd = new Add(4);
            cAdd.Show();
        }
        /// <summary>
        /// Runs the same four queries as the constructor and rebinds every grid to new views. This
        /// is the only way added or deleted rows show up after startup.
        /// </summary>
        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            using (SqlConnection connection = new SqlConnection(Properties.Settings.Default.ЖЭКConnectionString))
            {
                connection.Open();
                SqlDataAdapter adapter = new SqlDataAdapter("SELECT * FROM Дома", connection);
                DataTable dataTable = new DataTable();
                adapter.Fill(dataTable);
                HousesDataGrid.ItemsSource = dataTable.DefaultView;
                adapter = new SqlDataAdapter(@"SELECT Жильцы.ID_жильца, Жильцы.ФИО, Дома.Адрес, Жильцы.Номер_квартиры FROM Жильцы INNER JOIN Дома ON Жильцы.ID_дома = Дома.ID_дома", connection);
                dataTable = new DataTable();
                adapter.Fill(dataTable);
                ResidentsDataGrid.ItemsSource = dataTable.DefaultView;
                adapter = new SqlDataAdapter("SELECT * FROM ВидыОбслуживания", connection);
                dataTable = new DataTable();
                adapter.Fill(dataTable);
                ServicesDataGrid.ItemsSource = dataTable.DefaultView;
                adapter = new SqlDataAdapter("SELECT Заявки.ID_заявки, Жильцы.ФИО, ВидыОбслуживания.Название_услуги, Заявки.Дата_заявки FROM Заявки INNER JOIN Жильцы ON Заявки.ID_жильца = Жильцы.ID_жильца INNER JOIN ВидыОбслуживания ON Заявки.ID_услуги = ВидыОбслуживания.ID_услуги", connection);
                dataTable = new DataTable();
                adapter.Fill(dataTable);
                RequestsDataGrid.ItemsSource = dataTable.DefaultView;
            }
        }
        /// <summary>
        /// Deletes at most one row from the table of the active tab. The grids are not reloaded
        /// afterwards, so the deleted row stays visible until Refresh.
        /// </summary>
        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            using (SqlConnection connection = new SqlConnection(Properties.Settings.Default.ЖЭКConnectionString))
            {
                connection.Open();
                SqlCommand command = new SqlCommand();
                command.Connection = connection;
                // The tab header text is the switch key. A header that is not one of the four
                // table names reaches the default case and throws.
                string selectedTableName = ((TabItem)MyTabControl.SelectedItem).Header.ToString();
                switch (selectedTableName)
                {
                    case "Дома":
                        if (HousesDataGrid.SelectedItem != null)
                        {
                            // Only the first selected item is used. With several rows selected,
                            // only that one is deleted.
                            DataRowView selectedRow = (DataRowView)HousesDataGrid.SelectedItems[0];
                            command.CommandText = "DELETE FROM Дома WHERE ID_дома = @ID";
                            // The key is read by column name from the grid's row view, so the
                            // grid's query must keep the ID column.
                            command.Parameters.AddWithValue("@ID", selectedRow["ID_дома"]);
                            command.ExecuteNonQuery();
                        }
                        break;
                    case "Жильцы":
                        if (ResidentsDataGrid.SelectedItem != null)
                        {
                            DataRowView selectedRow = (DataRowView)ResidentsDataGrid.SelectedItems[0];
                            command.CommandText = "DELETE FROM Жильцы WHERE ID_жильца = @ID";
                            command.Parameters.AddWithValue("@ID", selectedRow["ID_жильца"]);
                            command.ExecuteNonQuery();
                        }
                        break;
                    case "ВидыОбслуживания":
                        if (ServicesDataGrid.SelectedItem != null)
                        {
                            DataRowView selectedRow = (DataRowView)ServicesDataGrid.SelectedItems[0];
                            command.CommandText = "DELETE FROM ВидыОбслуживания WHERE ID_услуги = @ID";
                            command.Parameters.AddWithValue("@ID", selectedRow["ID_услуги"]);
                            command.ExecuteNonQuery();
                        }
                        break;
                    case "Заявки":
                        if (RequestsDataGrid.SelectedItem != null)
                        {
                            DataRowView selectedRow = (DataRowView)RequestsDataGrid.SelectedItems[0];
                            command.CommandText = "DELETE FROM Заявки WHERE ID_заявки = @ID";
                            command.Parameters.AddWithValue("@ID", selectedRow["ID_заявки"]);
                            command.ExecuteNonQuery();
                        }
                        break;
                    // Any other tab header throws here after the connection is open; the using
                    // block still disposes it.
                    default:
                        throw new Exception("Неизвестный тип таблицы");
                }
            }
        }

        /// <summary>
        /// Queries the active tab's table again instead of reading the grid, then asks for a path
        /// and writes one sheet named after the tab.
        /// </summary>
        private void ExportToExcelButton_Click(object sender, RoutedEventArgs e)
        {
            using (SqlConnection connection = new SqlConnection(Properties.Settings.Default.ЖЭКConnectionString))
            {
                connection.Open();
                string selectedTableName = ((TabItem)MyTabControl.SelectedItem).Header.ToString();
                SqlDataAdapter adapter = null;
                DataTable dataTable = new DataTable();
                string fileName = "";
                switch (selectedTableName)
                {
                    case "Дома":
                        adapter = new SqlDataAdapter("SELECT * FROM Дома", connection);
                        fileName = "Дома.xlsx";
                        break;
                    case "Жильцы":
                        // Exports the raw Жильцы columns, including ID_дома, not the joined
                        // address the grid shows.
                        adapter = new SqlDataAdapter("SELECT * FROM Жильцы", connection);
                        fileName = "Жильцы.xlsx";
                        break;
                    case "ВидыОбслуживания":
                        adapter = new SqlDataAdapter("SELECT * FROM ВидыОбслуживания", connection);
                        fileName = "ВидыОбслуживания.xlsx";
                        break;
                    case "Заявки":
                        // Unlike Жильцы, requests are exported with the same joined columns the
                        // grid shows.
                        adapter = new SqlDataAdapter("SELECT Заявки.ID_заявки, Жильцы.ФИО, ВидыОбслуживания.Название_услуги, Заявки.Дата_заявки FROM Заявки INNER JOIN Жильцы ON Заявки.ID_жильца = Жильцы.ID_жильца INNER JOIN ВидыОбслуживания ON Заявки.ID_услуги = ВидыОбслуживания.ID_услуги", connection);
                        fileName = "Заявки.xlsx";
                        break;
                    default:
                        // Returns before Fill, so the null adapter is never used.
                        MessageBox.Show("Select a valid tab to export", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                }
                adapter.Fill(dataTable);
                SaveFileDialog saveFileDialog = new SaveFileDialog
                {
                    Filter = "Excel Workbook|*.xlsx",
                    Title = "Save an Excel File",
                    FileName = fileName
                };
                // ShowDialog returns a nullable bool. Comparing it with true treats both cancel
                // (false) and null as no export.
                if (saveFileDialog.ShowDialog() == true)
                {
                    using (var workbook = new XLWorkbook())
                    {
                        // Writes the DataTable, column names included, into a new sheet named with
                        // the tab header.
                        workbook.Worksheets.Add(dataTable, selectedTableName);
                        // Only the save is guarded, so a locked or unwritable file gives an error
                        // box instead of an unhandled exception.
                        try
                        {
                            workbook.SaveAs(saveFileDialog.FileName);
                            MessageBox.Show("Export successful!", "Success", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("An error occurred while saving the file: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
            }
        }
    }
}
