/*
 * Holds a list of Contact objects, created empty, ready for loading.
 */
using System.Collections.Generic;
public class ContactsLoader
    {
	   public List<Contact> ToLoad=new List<Contact>();
	   public ContactsLoader ()
	   {
	   }
    }
