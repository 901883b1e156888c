/*
 * Filters DataFileInfo entries by first name, last name and birth date by chaining one filter per
 * criterion, each built on the predicate-based Find that copies matches into a new list.
 */
using System;
using System.Collections.Generic;

namespace Hdf5Database
{
    internal class DataSetFinder
    {
        public static List<DataFileInfo> Find(List<DataFileInfo> dataSets, string firstName, string lastName, DateTime? date)
        {
            // Filters run first name, then last name, then date; an empty criterion passes its
            // input through, so with no criteria the caller gets back the same list instance.
            return FindByDate(FindByLastName(FindByFirstName(dataSets, firstName), lastName), date);
        }

        public static List<DataFileInfo> FindByFirstName(List<DataFileInfo> dataSets, string firstName)
        {
            if (firstName == null || firstName == String.Empty)
                return dataSets;

            // Case-insensitive prefix match: "an" matches "Anna" but not "Joan".
            return Find(dataSets, fileInfo => fileInfo.FirstName.ToLower().StartsWith(firstName.ToLower()));
        }

        public static List<DataFileInfo> FindByLastName(List<DataFileInfo> dataSets, string lastName)
        {
            if (lastName == null || lastName == String.Empty)
                return dataSets;

            return Find(dataSets, fileInfo => fileInfo.LastName.ToLower().StartsWith(lastName.ToLower()));
        }

        public static List<DataFileInfo> FindByDate(List<DataFileInfo> dataSets, DateTime? date)
        {
            if (date == null)
                return dataSets;

            // Comparing short date strings ignores the time of day.
            return Find(dataSets, fileInfo => fileInfo.Birthday.ToShortDateString() == date.Value.ToShortDateString());
        }

        public static List<DataFileInfo> Find(List<DataFileInfo> dataSets, Predicate<DataFileInfo> predicate)
        {
            List<DataFileInfo> hits = new List<DataFileInfo>();
            foreach (DataFileInfo hit in dataSets)
                if (predicate(hit))
                    hits.Add(hit);

            return hits;
        }
    }
}
