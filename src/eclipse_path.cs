using System;
using System.Collections.Generic;
using System.Linq;


namespace ConsoleApplication1
{
   /// <summary>
   /// Adds every folder under the source folder next to .cproject to the Include Paths option of
   /// that Eclipse CDT project file.
   /// </summary>
   class eclipse_path
    {

        private void elipse_path()
        {
            
        }

        /// <summary>
        /// True when the parent of the working directory holds a .cproject file, e.g.
        /// "C:\p\tools\Utilities" checks "C:\p\tools/.cproject". A working directory without a
        /// separator makes Substring(0, -1) throw.
        /// </summary>
        public bool isEclipseProject()
        { 
            string subpath;
            string cur_dir = System.IO.Directory.GetCurrentDirectory();

            //Set current directory to upper path.
            int i=cur_dir.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            subpath = cur_dir.Substring(0, i);

            //Check if an .cproject file is located in this directory (parent directory).
            return (System.IO.File.Exists(subpath + "/.cproject"));
        }



        private void include_path (string prj_type_query) 
        {
            System.IO.DirectoryInfo di;
            string subpath;
            string cur_dir = System.IO.Directory.GetCurrentDirectory();

            //Set current directory to upper path.
            int i=cur_dir.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            subpath = cur_dir.Substring(0, i);
            
            //Creation of the inlcude path list.
            di=new System.IO.DirectoryInfo(subpath + "/source");
            // All nesting levels are listed; the source folder itself is not.
            System.IO.DirectoryInfo[] dirs=di.GetDirectories("*.*", System.IO.SearchOption.AllDirectories);
            

            //Set the stream for the .cproject file.
			string eclipse_path = subpath + "/.cproject";

			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			// A missing or malformed file throws here, before anything is saved.
			doc.Load (eclipse_path);

            System.Xml.XPath.XPathNavigator nav1=doc.CreateNavigator();


			//**********   BUILD XPATH QUERY   ***************

			String query;
			query = "/cproject";
			query += "/storageModule[@moduleId='org.eclipse.cdt.core.settings']";
			query += "/cconfiguration";
			query += "/storageModule[@moduleId='cdtBuildSystem']";
			query += "/configuration";
			query += "/folderInfo";
			query += "/toolChain";
            query += prj_type_query;



            System.Xml.XPath.XPathExpression path_root = nav1.Compile(query);
            System.Xml.XPath.XPathNodeIterator myit=nav1.Select(path_root);

            // Only the first matching tool is edited.
            myit.MoveNext();
            System.Xml.XPath.XPathNavigator find_place = myit.Current;

            System.Xml.XPath.XPathExpression ex5 = nav1.Compile(query + "/option[@name='Include Paths']");
            System.Xml.XPath.XPathNodeIterator it0= nav1.Select(ex5);
            
            it0.MoveNext();

            // GetAttribute returns an empty string when the attribute is missing; that is taken to
            // mean no Include Paths option was found.
            if (it0.Current.GetAttribute("name","").Equals(""))
                {
                //Include Path not exists in .cproject file, so create it.
                find_place.PrependChildElement("","option","",null);
                // The option was prepended, so the first element child is the one just created.
                find_place.MoveToChild(System.Xml.XPath.XPathNodeType.Element);

                find_place.CreateAttribute("","id","","org.eclipse.cdt.build.core.settings.holder.incpaths.634321641");
                find_place.CreateAttribute("","name","","Include Paths");
                find_place.CreateAttribute("","superclass","","org.eclipse.cdt.build.core.settings.holder.incpaths");
                find_place.CreateAttribute("","valueType","","includePath");
                }
            else
                {
                //Include path (option) was found in .cproject file.
                find_place=it0.Current;
                }
            //Retrive all Include paths (in listvalueop) from .cproject.
            
            //The listvalueop tag contains the include path in the c project.
            System.Xml.XPath.XPathNodeIterator inc_path_list= nav1.Select(query + "/option[@name='Include Paths']/listOptionValue");

            //Add to the eclipse list all the include path in the list.
            List<string> eclipse_list=new List<string>();

                foreach(System.Xml.XPath.XPathNavigator nav in inc_path_list)
                    {
                    eclipse_list.Add(nav.GetAttribute("value",""));
                }
            //Check if exists in the c project include path list a directory which didn't appear in the .cproject file.                     
foreach (System.IO.DirectoryInfo d in dirs)
    {
    // Entries are matched exactly, bare or in double quotes, because new ones are written quoted;
    // a path that differs only in case is added again.
    if (eclipse_list.Contains(d.FullName)==false && eclipse_list.Contains('\"' + d.FullName + '\"')==false)
        {

        //Need to add the include directory to the $cproject file and insert it.
        find_place.PrependChildElement("","listOptionValue","",null);
        // Each new entry is prepended too, so entries end up in reverse order of dirs.
        find_place.MoveToChild(System.Xml.XPath.XPathNodeType.Element);    
        find_place.CreateAttribute("","buildIn","","false");

        find_place.CreateAttribute("", "value", "", '\"'  + d.FullName + '\"');

        //Go up in the xml to sibilings
        find_place.MoveToParent();

        }

    }



		//********   Move XPath to Root   *********

		while (nav1.MoveToParent()==true);

		


        doc.Save(eclipse_path);
        }



        /// <summary>
        /// Each pass reloads and saves the file, so later passes see earlier changes. A failing
        /// pass stops the later ones but keeps the earlier saves.
        /// </summary>
        public void updateElipsePath()
            {
            //Check C elements
            include_path("/tool[@name='GNU C']");

            //Check C++ elements
            include_path("/tool[@name='GNU C++']");

            //Check Assember elements
            include_path("/tool[@name='Assembly']");
            }
    }
}
