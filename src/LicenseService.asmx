<%@ WebService Language="C#" CodeBehind="LicenseService.asmx.cs" Class="LicenseServer.LicenseService" %>
