/*
 * Lets the user add one row to one of four ЖЭК database tables through a form window. The number
 * passed to the constructor (1–4) picks both the input panel that is shown and, on submit, the
 * table name that AddRecord receives. AddRecord opens its own connection and runs a parameterised
 * INSERT with the text box strings. The outcome, success or error, is reported in a message box.
 * Nothing here updates the main window's grids, so new rows appear there only after they are
 * reloaded.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Data.SqlClient;


namespace lr26
{
    /// <summary>
    /// Логика взаимодействия для Add.xaml
    /// </summary>
    public partial class Add : Window
    {
        /// <summary>
        /// Set once in the constructor and read again by SubmitButton_Click, so the shown panel and
        /// the target table always agree: 1 Дома, 2 Жильцы, 3 ВидыОбслуживания, 4 Заявки.
        /// </summary>
        private int typeOfTable;
        public Add(int typeOfTable)
        {
            InitializeComponent();
            this.typeOfTable = typeOfTable;
            // Only the matching panel's visibility is changed. Any other number leaves every panel
            // as the XAML defines it, and submitting then fails with the unknown-table message.
            switch (typeOfTable)
            {
                case 1:
                    Houses.Visibility = Visibility.Visible;
                    break;
                case 2:
                    Residents.Visibility = Visibility.Visible;
                    break;
                case 3:
                    Services.Visibility = Visibility.Visible;
                    break;
                case 4:
                    Requests.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// A new connection is opened for every call and disposed when the using block ends. The
        /// values are positional: the Дома, Жильцы and Заявки cases read four elements and
        /// ВидыОбслуживания reads three, so a shorter array throws IndexOutOfRangeException.
        /// </summary>
        public void AddRecord(string tableName, params string[] values)
        {

            using (SqlConnection connection = new SqlConnection(Properties.Settings.Default.ЖЭКConnectionString))
            {
                connection.Open();
                SqlCommand command = new SqlCommand();
                switch (tableName)
                {
                    case "Дома":
                        // The INSERT names no columns, so the parameters must follow the table's
                        // column order. Every value is sent as text, so the server converts it to
                        // the column type and a bad number or date comes back as a SqlException.
                        command.CommandText = "INSERT INTO Дома VALUES (@ID_дома, @Адрес, @Количество_этажей, @Год_постройки)";
                        command.Parameters.AddWithValue("@ID_дома", values[0]);
                        command.Parameters.AddWithValue("@Адрес", values[1]);
                        command.Parameters.AddWithValue("@Количество_этажей", values[2]);
                        command.Parameters.AddWithValue("@Год_постройки", values[3]);
                        break;
                    case "Жильцы":

                        command.CommandText = "INSERT INTO Жильцы VALUES (@ID_жильца, @ФИО, @ID_дома, @Номер_квартиры)";
                        command.Parameters.AddWithValue("@ID_жильца", values[0]);
                        command.Parameters.AddWithValue("@ФИО", values[1]);
                        command.Parameters.AddWithValue("@ID_дома", values[2]);
                        command.Parameters.AddWithValue("@Номер_квартиры", values[3]);
                        break;
                    case "ВидыОбслуживания":
                        command.CommandText = "INSERT INTO ВидыОбслуживания VALUES (@ID_услуги, @Название_услуги, @Стоимость)";
                        command.Parameters.AddWithValue("@ID_услуги", values[0]);
                        command.Parameters.AddWithValue("@Название_услуги", values[1]);
                        command.Parameters.AddWithValue("@Стоимость", values[2]);
                        break;
                    case "Заявки":
                        command.CommandText = "INSERT INTO Заявки VALUES (@ID_заявки, @ID_жильца, @ID_услуги, @Дата_заявки)";
                        command.Parameters.AddWithValue("@ID_заявки", values[0]);
                        command.Parameters.AddWithValue("@ID_жильца", values[1]);
                        command.Parameters.AddWithValue("@ID_услуги", values[2]);
                        command.Parameters.AddWithValue("@Дата_заявки", values[3]);
                        break;
                    // An unmatched name throws before any command runs, so nothing is written.
                    default:
                        throw new Exception("Неизвестный тип таблицы");
                }
                // The connection is attached only after a case has filled in the command, and then
                // the single INSERT is executed.
                command.Connection = connection;
                command.ExecuteNonQuery();
            }
        }

        private void SubmitButton_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                // Maps the stored table number to a table name and the panel's text boxes, in the
                // column order AddRecord expects.
                switch (typeOfTable)
                {
                    case 1:
                        AddRecord("Дома", HouseIDTextBoxHouses.Text, AddressTextBoxHouses.Text, FloorsTextBoxHouses.Text, YearBuiltTextBoxHouses.Text);
                        break;
                    case 2:
                        AddRecord("Жильцы", ResidentIDTextBoxResidents.Text, NameTextBoxResidents.Text, HouseIDTextBoxResidents.Text, ApartmentNumberTextBoxResidents.Text);
                        break;
                    case 3:
                        AddRecord("ВидыОбслуживания", ServiceIDTextBoxServices.Text, ServiceNameTextBoxServices.Text, CostTextBoxServices.Text);
                        break;
                    case 4:
                        AddRecord("Заявки", RequestIDTextBoxRequests.Text, ResidentIDTextBoxRequests.Text, ServiceIDTextBoxRequests.Text, RequestDateTextBoxRequests.Text);
                        break;
                    default:
                        throw new Exception("Неизвестный тип таблицы");
                }

                // Reached only when AddRecord returned without throwing.
                MessageBox.Show("Запись успешно добавлена!");
            }
            catch (Exception ex)
            {
                // Database and conversion errors are caught here, so the window stays open with
                // the entered values and the user can correct them and submit again.
                MessageBox.Show("Произошла ошибка при добавлении записи: " + ex.Message);
            }
        }
    }
}
