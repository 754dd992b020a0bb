-- The WorkTime tables as WorkTimeDataContext maps them. Runs on SQL Server, and on the SQLite
-- stand-in (stubs/worktime/) with a database attached as dbo.
CREATE TABLE [dbo].[Employee] (
    [EmpId] VarChar(20) NOT NULL PRIMARY KEY,
    [EmpName] VarChar(20) NOT NULL,
    [EmpType] SmallInt NOT NULL,
    [CapRate] Decimal(5,2) NOT NULL,
    [PMCode] SmallInt NOT NULL,
    [PMRate] Decimal(5,2) NOT NULL,
    [PMPwd] VarChar(60) NULL,
    [EmpEmail] VarChar(60) NOT NULL,
    [StartWorkDate] DateTime NOT NULL
);

CREATE TABLE [dbo].[Task] (
    [ProjectTemplate] VarChar(20) NOT NULL,
    [TaskId] VarChar(30) NOT NULL,
    [TaskName] VarChar(60) NOT NULL,
    [TStartTime] DateTime NOT NULL,
    [TEndTime] DateTime NULL,
    [TaskLevel] SmallInt NULL,
    [TaskMemo] Text NULL,
    PRIMARY KEY ([ProjectTemplate], [TaskId])
);

CREATE TABLE [dbo].[Project] (
    [ProjectId] VarChar(30) NOT NULL PRIMARY KEY,
    [ProjectName] VarChar(60) NOT NULL,
    [ProjectTemplate] VarChar(20) NOT NULL,
    [PStartTime] DateTime NOT NULL,
    [PEndTime] DateTime NOT NULL,
    [PMId] VarChar(20) NOT NULL,
    [ProjectRate] Decimal(5,2) NOT NULL,
    [ProjectType] SmallInt NOT NULL,
    [IsExam] SmallInt NOT NULL
);
