CREATE DATABASE ЖЭК;
GO
USE ЖЭК;
GO

CREATE TABLE Дома (
    ID_дома INT PRIMARY KEY,
    Адрес NVARCHAR(200),
    Количество_этажей INT,
    Год_постройки INT
);

CREATE TABLE Жильцы (
    ID_жильца INT PRIMARY KEY,
    ФИО NVARCHAR(200),
    ID_дома INT,
    Номер_квартиры INT
);

CREATE TABLE ВидыОбслуживания (
    ID_услуги INT PRIMARY KEY,
    Название_услуги NVARCHAR(200),
    Стоимость DECIMAL(10, 2)
);

CREATE TABLE Заявки (
    ID_заявки INT PRIMARY KEY,
    ID_жильца INT,
    ID_услуги INT,
    Дата_заявки DATE
);
GO
