using System;
using System.Linq;
using System.IO;

namespace ConsoleApplication1
     {
    /// <summary>
    /// Hides System.IO.Path inside this namespace, so that class is always written out in full
    /// here.
    /// </summary>
    class Path
        {
        /// <summary>
        /// Writes include_path_list: the header, then one "key + folder/ \" line for each folder
        /// under source, nested ones included.
        /// </summary>
        public void BuildPathFile()
            {


            string header_part="";
            StreamReader datafile;
            string search_key;

            //Check if user supplied a header file, else use default.


            try
                {    
                if (File.Exists("../../source/path_header.txt")==true)
                    {
                    //Search in source dir for path_header.txt file.
                    datafile = File.OpenText("../../source/path_header.txt");
                    Console.WriteLine("path_header.txt found in source folder!");
                    }
                else
                    {
                    //Take default path_header.txt in the tools folder
                    datafile = File.OpenText("../path_header.txt");
                    }

                header_part = datafile.ReadToEnd();
                datafile.Dispose();
                }
            catch
                {                        
                }
            search_key = "-i";  //Default search key.
            //Check if user supplied a search filter file.
            try
                {
                if (File.Exists("../../source/path_key.txt") == true)
                    {
                    //Search in source dir for path_key.txt file.
                    datafile = File.OpenText("../../source/path_key.txt");
                    Console.WriteLine("path_key.txt found in source folder!");
                    }
                else
                    {
                    //Take default path_key.txt in the tools folder
                    datafile = File.OpenText("../path_key.txt");
                    }
                // The key is used as read, with no Trim, so a line break at its end goes into
                // every line.
                search_key = datafile.ReadToEnd();
                datafile.Dispose();
                }
            catch
                {                        
                }

            //Set local directory path.
            string curDir = Directory.GetCurrentDirectory();
            //Truncate one index (becuase a .\obj directory is always in a project directory)
            int i=curDir.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            string sourceDir = curDir.Substring(0, i);


            //Truncate one index from project directory in order to reach project_name directory level.
            i = sourceDir.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            // With "C:\p\tools\Utilities", sourceDir is "C:\p/source". i now indexes a prefix of
            // curDir, so curDir.Substring(0, i) is "C:\p", where temp.txt and include_path_list
            // are written.
            sourceDir = sourceDir.Substring(0, i) + "/source";
            

            StreamWriter file;
            file =File.CreateText(curDir.Substring(0,i) + "/temp.txt");

            
            

            file.Write(header_part);
            FindPath(sourceDir, search_key, sourceDir, file);

            file.Dispose();


            string MyData="";
            try
                {
                datafile = File.OpenText(curDir.Substring(0,i) + "/temp.txt");
                
                MyData = datafile.ReadToEnd();
                datafile.Dispose();
            
                }

            catch 
                {                        
        
           }

            // The temp file is removed before trimming. Each line ends with "/ \" and the line
            // break; with a two-character break, dropping the last 3 characters and adding "\n"
            // leaves "-idrv/ " plus "\n" at the end. If MyData is shorter than 3 characters,
            // Substring throws and the list file is not written.
            File.Delete(curDir.Substring(0, i) + "/temp.txt");
            //remove last "\"
            MyData=MyData.Substring(0,MyData.Length-3)+"\n";



            try{
            // Cleared so CreateText can overwrite the file. A missing file throws here and is
            // ignored.
            if ((File.GetAttributes(curDir.Substring(0,i) + "/include_path_list") & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                File.SetAttributes(curDir.Substring(0,i) + "/include_path_list",File.GetAttributes(curDir.Substring(0,i) + "/include_path_list") &~FileAttributes.ReadOnly);
                Console.WriteLine("Remove the readonly attribute from the include_path_list file!!!");
                }
            }
            catch
                {                        
        
           }

            //Write the whole content at once (using the synchronized '.write' instead on the ansync '.writeline'.
            //Hope this holp with the boot-clock freezeing -issuse.
            file = File.CreateText(curDir.Substring(0, i) + "/include_path_list");
            file.Write(MyData);
            
            // Close the stream
        file.Dispose();

            }



    
    
    /// <summary>
    /// Depth-first, each folder before its subfolders, in the order GetDirectories returns. E.g.
    /// base "C:\p/source" and folder "C:\p/source\drv\can" give "drv/can", written as "-idrv/can/
    /// \".
    /// </summary>
    static void FindPath(string path, string key, string base_path, StreamWriter file)
    {
            
        string[] subpath = Directory.GetDirectories(path);
        int base_len = base_path.Length;
        
        for (int index = 0; index < subpath.Length; index++)
            {    
                string sub_string="";
                
                if (base_len<subpath[index].Length)
                    {
                    sub_string=subpath[index].Substring(base_len,subpath[index].Length - base_len);

                    }
                
                string dir_only=sub_string.Replace(@"\","/");
                dir_only=dir_only.Substring(1);
                
                // write a line of text to the file
                file.WriteLine(key + dir_only + "/ \\");
                
                             
            FindPath(subpath[index], key, base_path, file);        
        }
    }
    
    
    
            
            







        /// <summary>
        /// Writes include_path_file: the converted header, then "key + folder\" for each folder
        /// that directly holds files, using backslash separators.
        /// </summary>
        public void BuildPathFile2()
            {


                string header_part="";
                StreamReader datafile;
                string search_key;

                //Check if user supplied a header file, else use default.


                try
                    {    
                    if (File.Exists("../../source/path_header.txt") == true)
                        {
                        //Search in source dir for path_header.txt file.
                        datafile = File.OpenText("../../source/path_header.txt");
                        Console.WriteLine("path_header.txt found in source folder!");
                        }
                    else
                        {
                        //Take default path_header.txt in the tools folder
                        datafile = File.OpenText("../path_header.txt");
                        }

                    header_part = datafile.ReadToEnd();

                    //Check if the file contains the makefile header format (starts with: 'INCLUDE_PATH')
                    if (header_part.StartsWith("INCLUDE_PATH")==true)
                        {
                        // Drops everything up to the first backslash plus the two characters after
                        // it. With no backslash, IndexOf gives -1 and only the first 2 characters
                        // are dropped.
                        header_part = header_part.Substring(header_part.IndexOf('\\') + 3);

                        }

                    //Check if include path seperator is '\' or '/'.
                    header_part = header_part.Replace(" \\","");
                    // After this step and the previous one, " \" pairs are gone and "/" becomes
                    // "\", so "-ia/ \" becomes "-ia\".
                    header_part = header_part.Replace('/', '\\');

                    datafile.Dispose();
                    }
                catch
                    {                        
                    }
                search_key = "-i";  //Default search key.
                //Check if user supplied a search filter file.
                try
                    {
                    if (File.Exists("../../source/path_key.txt") == true)
                        {
                        //Search in source dir for path_key.txt file.
                        datafile = File.OpenText("../../source/path_key.txt");
                        Console.WriteLine("path_key.txt found in source folder!");
                        }
                    else
                        {
                        //Take default path_key.txt in the tools folder
                        datafile = File.OpenText("../path_key.txt");
                        }
                    search_key = datafile.ReadToEnd();
                    datafile.Dispose();
                    }
                catch
                    {                        
                    }

                //Set local directory path.
                string curDir = Directory.GetCurrentDirectory();
                //Truncate one index (becuase a .\obj directory is always in a project directory)
                int i = curDir.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                string sourceDir = curDir.Substring(0, i);


                //Truncate one index from project directory in order to reach project_name directory level.
                i = sourceDir.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                sourceDir = sourceDir.Substring(0, i) + "/source";

                
                StreamWriter file;
                file = File.CreateText(curDir.Substring(0, i) + "/temp.txt");


                file.Write(header_part);
                // FindPath2 starts from the converted header and returns it with folder lines
                // appended; temp.txt only receives the header.
                string MyData=FindPath2(sourceDir, search_key, sourceDir, header_part);
                


                // Next, the last 1 + NewLine.Length characters are dropped, i.e. the "\" and the
                // break of the last folder line: "-idrv\" plus "\r\n" becomes "-idrv" plus "\n".
                // With no folder lines the end of the header is cut instead; a string that is too
                // short throws.
                file.Dispose();

                //remove last "\"
                MyData = MyData.Substring(0, MyData.Length - 1 - Environment.NewLine.Length)+"\n";



                try
                    {
                    if ((File.GetAttributes(curDir.Substring(0, i) + "/include_path_file") & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                        {
                        File.SetAttributes(curDir.Substring(0, i) + "/include_path_file", File.GetAttributes(curDir.Substring(0, i) + "/include_path_file") & ~FileAttributes.ReadOnly);
                        Console.WriteLine("Remove the readonly attribute from the include_path_file file!!!");
                        }
                    }
                catch
                    {

                    }

                //Write the whole content at once (using the synchronized '.write' instead on the ansync '.writeline'.
                //Hope this holp with the boot-clock freezeing -issuse.
                file = File.CreateText(curDir.Substring(0, i) + "/include_path_file");
                file.Write(MyData);

                // Close the stream
                file.Dispose();
            }


        /// <summary>
        /// A folder with no files of its own is not listed, but its subfolders are still visited,
        /// depth-first, each folder before its subfolders.
        /// </summary>
        static string FindPath2(string path, string key, string base_path, string stx)
        {


            string[] subpath = Directory.GetDirectories(path);
            int base_len = base_path.Length;

            for (int index = 0; index < subpath.Length; index++)
            {

                string sub_string = "";

                if (base_len < subpath[index].Length)
                {
                    sub_string = subpath[index].Substring(base_len, subpath[index].Length - base_len);

                }

                // Same clean-up as the header: " \" pairs removed, "/" turned into "\", leading
                // separator dropped, e.g. "\drv\can" gives "drv\can".
                string dir_only = sub_string.Replace(" \\", "");
                dir_only = dir_only.Replace('/', '\\');
                dir_only = dir_only.Substring(1);

                string[] filepath = Directory.GetFiles(subpath[index]);
                if (filepath.Length>0)
                {
                    // Lines end with Environment.NewLine, not "\n"; the caller's final trim relies
                    // on that length.
                    stx = stx + key + dir_only + @"\" + Environment.NewLine;
                }
                

                stx=FindPath2(subpath[index], key, base_path, stx);
            }

            return (stx);
        }

        }

    }
