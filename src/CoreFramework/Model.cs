using System.Collections.Generic;
using System.Linq;

namespace CoreFramework
{
    /// <summary>
    /// Base of the data models. Every new model registers itself and stays until DeleteAll.
    /// </summary>
    public class Model
    {
        static readonly List<Model> models = new List<Model>();

        public Model()
        {
            models.Add(this);
        }

        public static List<T> GetAll<T>() where T : Model
        {
            return models.OfType<T>().ToList();
        }

        public static T First<T>() where T : Model
        {
            return models.OfType<T>().FirstOrDefault();
        }

        public static void DeleteAll()
        {
            models.Clear();
        }
    }
}
