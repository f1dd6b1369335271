using System;
using System.Collections.Generic;
using ProductDatabaseAccess;

namespace ProductDatabaseLoader
{
	class Program
	{
		static void Main(string[] args)
		{
			checkArguments(args);

			List<string> listPs3dbFiles = new List<string>();
			retrieveFiles(args[1], "*.ps3db", listPs3dbFiles);

			// add or remove db File
			if (args[0].ToLower().Equals("-a")) {
				loadDBFiles(listPs3dbFiles);
			} else if (args[0].ToLower().Equals("-r")) {
				removeDBFiles(listPs3dbFiles);
			}
		}

		/// <summary>
		/// Remove properties store in db files
		/// </summary>
		/// <param name="ps3dbFiles"></param>
		private static void removeDBFiles(IEnumerable<string> ps3dbFiles)
		{
			ProductDataBaseAccess dbAccess = new ProductDataBaseAccess();
			foreach(string propertiesFileName in ps3dbFiles) {
				dbAccess.RemovePropertiesFromFile(propertiesFileName);
			}
		}

		/// <summary>
		/// Load properties stored in db files
		/// </summary>
		/// <param name="ps3dbFiles"></param>
		private static void loadDBFiles(IEnumerable<string> ps3dbFiles)
		{
			ProductDataBaseAccess dbAccess = new ProductDataBaseAccess();
			foreach (string propertiesFileName in ps3dbFiles) {
				dbAccess.AddPropertiesFromFile(propertiesFileName);
			}
		}

		/// <summary>
		/// Get all files in a directory matching a pattern
		/// </summary>
		/// <param name="searchDir"></param>
		/// <param name="filePattern"></param>
		/// <param name="filesList"></param>
		private static void retrieveFiles(String searchDir, String filePattern, List<String> filesList)
		{
			string[] files = System.IO.Directory.GetFiles(searchDir, filePattern, System.IO.SearchOption.AllDirectories);
			filesList.AddRange(files);
		}

		/// <summary>
		/// Check arguments
		/// </summary>
		/// <param name="args"></param>
		private static void checkArguments(string[] args) 
		{
			if(args.Length != 2) {
				printUsage();
				Environment.Exit(1);
			}
			if(!args[0].ToLower().Equals("-a") && !args[0].ToLower().Equals("-r")) {
				Console.WriteLine("Unknown option " + args[0]);
				printUsage();
				Environment.Exit(1);
			}
			if(!System.IO.Directory.Exists(args[1])) {
				Console.WriteLine("ProductDatabaseAccess : directory '" + args[1] + "' does not exist");
				Environment.Exit(1);
			}
		}

		/// <summary>
		/// Print usage
		/// </summary>
		private static void printUsage() 
		{
			Console.WriteLine("usage : ProductDatabaseAccess -a/-r <root_search_dir>");
			Console.WriteLine("Options :");
			Console.WriteLine(" -a : add properties in PS3 DB");
			Console.WriteLine(" -r : remove properties in PS3 DB");
		}
	}
}
