using System;
using System.Linq;
using System.IO;

namespace ConsoleApplication1
{
    /// <summary>
    /// Writes the linker file into the project source folder: header, object list from
    /// source_makefile, then footer.
    /// </summary>
    class Liker
    {

        public void BuildLinkerFile()
            {




            //**************************************
            //**********   Linker name (fixed names for ASM, NonASM  
            //**********   or some custom name.)
            //**************************************
            string Linker_name = "link.lkf"; //Default value.

            //Check if user supplied a Linker name file.
            try
                {
                // A file in the source folder overrides the default in the tools folder. If
                // neither can be read, "link.lkf" stays. Trim removes the line break at the end.
                if (File.Exists("../../source/linker_name.txt") == true)
                    {
                    //Search in source dir for linker_name.txt file.
                    StreamReader datafile = File.OpenText("../../source/linker_name.txt");
                    Console.WriteLine("linker_name.txt found in source folder!");
                    Linker_name = datafile.ReadToEnd().Trim();
                    datafile.Dispose();
                    }
                else
                    {
                    //Take default linker_name.txt file in the tools folder
                    StreamReader datafile = File.OpenText("../linker_name.txt");
                    Linker_name = datafile.ReadToEnd().Trim();
                    datafile.Dispose();
                    }
                
                }
            catch
                {
                }



            //**************************************
            //**********   Linker header part
            //**************************************
            string Linker_header_buffer = "";
            // Linker_header_buffer2 is the header written out verbatim. Linker_header_buffer only
            // collects lower-cased .\obj\ lines from header and footer so the body does not repeat
            // them, and is never written.
            string Linker_header_buffer2 = "";

            //Check if user supplied a header file, else use default.
            try
                {
                StreamReader datafile;
                if (File.Exists("../../source/linker_header.txt") == true)
                    {
                    //Search in source dir for linker_header.txt file.
                    datafile = File.OpenText("../../source/linker_header.txt");
                    Console.WriteLine("linker_header.txt found in source folder!");
                    }
                else
                    {
                    //Take default linker_header.txt in the tools folder
                    datafile = File.OpenText("../linker_header.txt");
                    }


                //Read the header file line by line
                while (datafile.EndOfStream != true)
                    {
                    string temp = datafile.ReadLine();
                    // Lines are rejoined with "\n" whatever line break the file used.
                    Linker_header_buffer2 = (Linker_header_buffer2 + temp + "\n");

                    // Only the matching copy is lower-cased; the header line was already stored as
                    // read.
                    temp=temp.ToLower();
                    //check if the string contains the '.\Obj\' drive.
                    //And not led to avoid double entries because of the user migt mentions it twice
                    //Once in the header file and once on the comman-line.
                    if (temp.Contains(".\\obj\\") == true)
                        {
                        //Delete the '#' or '//' at the beginning of the file.
                        if (temp.StartsWith("#") == true) temp = temp.Substring(1).Trim();
                        // "#" is stripped before "//", each followed by Trim, e.g. "# .\Obj\a.obj"
                        // becomes ".\obj\a.obj".
                        if (temp.StartsWith("//")==true) temp = temp.Substring(2).Trim();

                        Linker_header_buffer = (Linker_header_buffer + temp + "\n");
                        
                        }
                    

                    }
                datafile.Dispose();
                }
            catch
                {                        
                }
            
            //**************************************
            //**********   Linker footer part
            //**************************************
            string Linker_footer_buffer = "";
            //Search for special linker informartion in the Linker_footer.txt.
            //Files lkf and elfload need a special handling.
            //Check if user supplied a linker footer file, else use default.
            try
                {
                StreamReader datafile;
                if (File.Exists("../../source/linker_footer.txt") == true)
                    {
                    //Search in source dir for linker_footer.txt file.
                    datafile = File.OpenText("../../source/linker_footer.txt");
                    Console.WriteLine("linker_footer.txt found in source folder!");
                    }
                else
                    {
                    //Take default linker_footer.txt in the tools folder
                    datafile = File.OpenText("../linker_footer.txt");
                    }


                //Read the footer file line by line
                while (datafile.EndOfStream != true)
                    {
                    string temp = datafile.ReadLine();
                    Linker_footer_buffer = (Linker_footer_buffer + temp + "\n");

                    temp = temp.ToLower();
                    //check if the string contains the '.\Obj\' drive.
                    if (temp.Contains(".\\obj\\") == true)
                        {
                        //Delete the '#' or '//' at the beginning of the file.
                        if (temp.StartsWith("#") == true) temp = temp.Substring(1).Trim();
                        if (temp.StartsWith("//") == true) temp = temp.Substring(2).Trim();

                        // Footer object lines join the same filter set as header lines, so objects
                        // named in the footer are also left out of the body.
                        Linker_header_buffer = (Linker_header_buffer + temp + "\n");

                        }


                    }
                datafile.Dispose();
                }
            catch
                {                        
                }
            

            
            //**************************************
            //**********   Linker body part
            //**************************************



            //Read source_makefile and fetch content .

            //Fetch all .obj dependencies that are working on actual files.
            bool makefile_contents_flag=false;
            String linker_body_buffer="";
            
            
            // Unlike the other reads, a failure here is rethrown, so the linker file is never
            // reopened and the old one stays as it was.
            try
                {
                StreamReader datafile = File.OpenText("../../source/source_makefile");


                while (datafile.EndOfStream != true)
                    {
                    string temp = datafile.ReadLine();

                    // The end marker is checked before the start marker, so the "ALL :" line is
                    // processed and the end marker line is not. A later "ALL :" starts reading
                    // again.
                    if (temp.Equals(@"###### Dependency rules (generated by SI)") == true)
                        makefile_contents_flag = false;         //Read contents end here.


                    //Beginning of project dependencies.
                    if (temp.Contains("ALL :") == true)
                        makefile_contents_flag = true;          //Read contents start here.

                    //Deal with contents only
                    if (makefile_contents_flag == true)
                        {
                        if (temp.Equals("") == false)
                            {
                            string temp_out="";      //Line which contains all the files.
                            if (temp.ToLower().Contains(".obj")==true)
                                {
                                // The file name runs up to the last space, e.g. "ALL :  a.obj \"
                                // gives p = 12 and Substring(7, 5) = "a.obj"; "  b.obj \" gives
                                // "b.obj". A line without a space, or whose last space comes
                                // before index 7 or 2, throws.
                                int p=temp.LastIndexOf(" ");

                                //Truncate the Last ' ' character.
                                if (temp.Contains("ALL :") == true)
                                    {
                                    //truncate it also....
                                    temp_out = temp.Substring(7, p - 7);

                                    }
                                else
                                    if (temp.Contains("\\") == true)
                                        {
                                        //Truncate the last ' \'
                                        temp_out = temp.Substring(2, p - 2);
                                        }
                                    else
                                        temp_out = temp.Substring(2);

                                temp_out = ".\\Obj\\" + temp_out;

                                // Lower-cased to match the filter entries. Repeats within the
                                // makefile itself are kept.
                                if (Linker_header_buffer.Contains(temp_out.ToLower()) == false)
                                    linker_body_buffer = linker_body_buffer + temp_out + "\n";

                                }


                            }
                        }
                    }


                datafile.Dispose();

                }

            catch
                {
                // keep the existing linker file
                throw;
                }
                
            






            //Set local directory path.
            string curDir = Directory.GetCurrentDirectory();
            //Truncate one index (becuase a .\obj directory is always in a project directory)
            int i = curDir.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            // "C:\p\tools\Utilities" becomes "C:\p\tools", then "C:\p/source".
            string sourceDir = curDir.Substring(0, i);


            //Truncate one index from project directory in order to reach project_name directory level.
            i = sourceDir.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            sourceDir = sourceDir.Substring(0, i) + "/source";


            //Check write protection on the existing file.
            try
            {
                // Cleared so CreateText can overwrite the file. A missing file throws here and is
                // ignored.
                if ((File.GetAttributes(sourceDir + "/" + Linker_name) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    File.SetAttributes(sourceDir + "/" + Linker_name, File.GetAttributes(sourceDir + "/" + Linker_name) & ~FileAttributes.ReadOnly);
                    Console.WriteLine("Remove the readonly attribute from the " + Linker_name + " file!!!");
                }
            }
            catch
            {
            }
            StreamWriter sw;
            sw = File.CreateText(sourceDir + "/" + Linker_name);

            //Write line by line.
            sw.Write(Linker_header_buffer2);        
            // Header, body and footer are separated by one blank line each.
            sw.WriteLine("");
            sw.Write(linker_body_buffer);    
            sw.WriteLine("");
            sw.Write(Linker_footer_buffer);    

              
            sw.Dispose();


            }

    }
}
