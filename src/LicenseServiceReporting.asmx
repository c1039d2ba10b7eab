<%@ WebService Language="C#" CodeBehind="LicenseServiceReporting.asmx.cs" Class="LicenseServer.LicenseServiceReporting" %>
