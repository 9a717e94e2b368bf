/*
 * Entry point that checks the working directory ends with "Utilities" and then runs three steps in
 * order: the linker file through Liker, the include-path outputs through Path, and the Eclipse
 * .cproject update through eclipse_path. Each step sits in its own try/catch, so a failure prints
 * a message and the next step still runs. All steps resolve their files relative to the current
 * directory.
 */
using System;
using System.IO;

namespace ConsoleApplication1
{
   class main_prog
    {
        
        static void Main(string[] args)
        {

            Console.WriteLine("PathBuilder version " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + " (8/8/2013)");

            //Check if the PathBuilder is located in the correct location.
            string currDirPath = Directory.GetCurrentDirectory();

            // The steps use "../" and "../../source" relative to this folder, so running elsewhere
            // only prints a warning and generates nothing.
            if (currDirPath.EndsWith(@"Utilities") == false)
                {
                Console.WriteLine("PathBuilder versions 2.0.0.0 and newer requires to be located under \\tools\\Utilities  folder !!!");
                }
            else
                {
                bool linker = true;
                // The flag is set to true just above, so the linker step runs whenever the
                // directory check passes.
                if (linker == true)
                    {
                    try
                        {
                        Liker lint = new Liker();
                        lint.BuildLinkerFile();
                        Console.WriteLine("PathBuilder: Linker file generated!!");
                        }
                    catch
                        {
                        Console.WriteLine("PathBuilder: Error creating the linker file, contact the Architetcure team.");

                        }
                    }
                else
                    Console.WriteLine("PathBuilder: Linker file disabled!!");



                try
                    {
                    Path l = new Path();

                    // Both path files share one try block, so if BuildPathFile throws,
                    // BuildPathFile2 is skipped.
                    l.BuildPathFile();
                    Console.WriteLine("PathBuilder: Include_path_list file generated!!");

                    l.BuildPathFile2();
                    Console.WriteLine("PathBuilder: Include_path_file file generated!!");

                    }
                catch
                    {
                    Console.WriteLine("PathBuilder: Error creating the include_path_file, contact the Architetcure team.");

                    }

                try
                    {
                    eclipse_path e = new eclipse_path();
                    // The update runs only when a .cproject file exists one directory above the
                    // current one.
                    if (e.isEclipseProject() == true)
                        {
                        e.updateElipsePath();
                        Console.WriteLine("PathBuilder: Eclipse .cproject file updated!!");
                        }
                    }
                catch
                    {
                    Console.WriteLine("PathBuilder: Error updating the .cproject file, contact the Architetcure team.");

                    }


                }


            // goto base directory
            Directory.SetCurrentDirectory(currDirPath);

            }
    }
}
