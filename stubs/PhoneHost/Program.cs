// Stand-in of the phone that hosts the app: starts pelreRen.App on the stand-in runtime's shell.
Microsoft.Phone.Host.Run(() => new pelreRen.App());
