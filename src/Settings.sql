CREATE TABLE [dbo].[Settings] ([ApplicationName] NVARCHAR(100), [Name] NVARCHAR(100), [Value] NVARCHAR(MAX));
GO
CREATE PROCEDURE [dbo].[GetSettingByAppAndName] @app NVARCHAR(100), @name NVARCHAR(100)
AS
SELECT [Value] FROM [dbo].[Settings] WHERE [ApplicationName] = @app AND [Name] = @name;
GO
