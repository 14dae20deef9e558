global using neoXPartner;
global using CommonDialog = neoXPartner.CommonDialog;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("neo10Partner.Tests")]
