/*
 * Removes the product's virtual directory from the local IIS default site root through ADSI, then,
 * unless the first argument is "-u", recreates it at the given or default path as an application;
 * exit code 0 means success and 2 a failed directory step.
 */
using System;
using System.DirectoryServices;

namespace CreateVirtualDirectory
{
	class VirtualDirectoryInstaller
	{
		
		

		[STAThread]
		static int Main(string[] args)
		{

			try
			{
					DirectoryEntry parent = new DirectoryEntry("IIS://localhost/W3SVC/1/Root");
					try
					{
						parent.RefreshCache();
						foreach(DirectoryEntry child in parent.Children)
						{
							if(child.Name == "DranotraServer")
							{

								parent.Invoke("Delete", new object[] {child.SchemaClassName, "DranotraServer"});
								parent.CommitChanges();
							}
						}
					
						// The deletion above runs in both modes; "-u" only skips recreation.
						if(args.Length == 0 || args[0] != "-u")
						{
							DirectoryEntry newVirtualDir = parent.Children.Add("DranotraServer", "IIsWebVirtualDir");

							
							if(args.Length == 0 || args[0] == null || args[0] == "")
								newVirtualDir.Properties["Path"].Insert(0, @"c:\Program files\TelsaVel\DranotraServer\");
							else
							{
								string path = args[0];
								// Strips one quote from each end, so a quoted C:\App\ becomes
								// C:\App\.
								if(path[0] == '"')
									path = path.Substring(1, path.Length-1);
								if(path[path.Length-1] == '"')
									path =path.Substring(0, path.Length-1);
								
								newVirtualDir.Properties["Path"].Insert(0, path);
							}

							
							newVirtualDir.CommitChanges();
							parent.CommitChanges();

							// Turns the committed directory into an application root; true
							// requests an in-process application.
							newVirtualDir.Invoke("AppCreate", new object[]{true});
							newVirtualDir.CommitChanges();
							parent.CommitChanges();
							newVirtualDir.Close();
						}
						parent.Close();

					}
					catch(Exception)
					{
						return 2;
					}
				return 0;
		}
			catch (Exception)
			{
				return 1;
			}
		}
	}
}
