using System.Collections.Generic;

namespace PdfConverter.Engines
{
    /// <summary>
    /// a strongly typed collection of IConversionError instances
    /// </summary>
    public class ConversionErrorsCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// constructor
        /// </summary>
        public ConversionErrorsCollection() : base()
        {
        }

        /// <summary>
        /// adds an error at the end of collection
        /// </summary>
        /// <param name="item">the error info</param>
        public void Add(IConversionError item)
        {
            List.Add(item);
        }

        /// <summary>
        /// Adding a collection to itself is skipped; otherwise enumerating while adding would
        /// throw.
        /// </summary>
        public void AppendFrom(ConversionErrorsCollection otherCollection)
        {
            if (otherCollection == this) 
                return;

            foreach (IConversionError item in otherCollection)
                Add(item);
        }

        /// <summary>
        /// removes an error from the collection
        /// </summary>
        /// <param name="item">the error info</param>
        public void Remove(IConversionError item)
        {
            List.Remove(item);
        }

        /// <summary>
        /// Get the error info by index
        /// </summary>
        /// <param name="index">index of the error in collection</param>
        /// <returns>error info</returns>
        public IConversionError this[int index]
        {
            get
            {
                return List[index] as IConversionError;
            }
        }

        /// <summary>
        /// does the list contain errors, warnings aren't counted
        /// </summary>
        public bool HasErrors
        {
            get
            {
                // Both flags are false on an empty list; the loop stops at the first match.
                if (Count == 0)
                    return false;

                foreach (IConversionError item in this)
                {
                    if (!item.IsWarning)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// does the list contain warnings
        /// </summary>
        public bool HasWarnings
        {
            get
            {
                if (Count == 0)
                    return false;

                foreach (IConversionError item in this)
                {
                    if (item.IsWarning)
                        return true;
                }

                return false;
            }
        }
    }
}
