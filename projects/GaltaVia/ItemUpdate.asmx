<%@ WebService Language="C#" Class="ItemUpdate" %>
