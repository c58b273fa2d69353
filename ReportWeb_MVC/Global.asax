<%@ Application Codebehind="Global.asax.cs" Inherits="ReportWeb_MVC.MvcApplication" Language="C#" %>
