<%@ WebService Language="C#" CodeBehind="LicenseServiceConfiguration.asmx.cs" Class="LicenseServer.LicenseServiceConfiguration" %>
