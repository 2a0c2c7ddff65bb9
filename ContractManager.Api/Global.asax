<%@ Application Inherits="ContractManager.Api.Global" Language="C#" %>
