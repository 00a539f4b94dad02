/*
 * Gives generic data access over one entity set of the appeal context, with a fresh context for
 * each repository instance. Insert, Update and SoftDelete only stage changes, and nothing reaches
 * the file until Save. HardDelete by id is the exception and saves at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;

namespace renlevik.Form35DAL
{
    internal class Teldelix35Repository<T> : IRepository<T> where T : class, new()
    {
        public readonly DbContext DataContext;
        internal IDbSet<T> Table;

        public Teldelix35Repository()
        {
            // The database file is looked for under a Files folder inside the folder given by
            // Imp().Dirvalue.
            DataContext = new Teldelix35DbEntities("data source=" + System.IO.Path.Combine(new Imp().Dirvalue, "Files", "Teldelix35Db.sdf") + ";persist security info=True;");
            Table = DataContext.Set<T>();
        }

        public IEnumerable<T> SelectAll()
        {
            return Table.AsEnumerable();
        }

        public T FirstOrDefault()
        {
            return Table.FirstOrDefault();
        }

        /// <summary>
        /// The condition is a delegate, not an expression, so rows are read from the store and
        /// tested in memory.
        /// </summary>
        public T FirstOrDefault(Func<T, bool> condition)
        {
            return Table.FirstOrDefault(condition);
        }



        public bool Insert(T entity)
        {
            return Table.Add(entity) != null;
        }

        public bool Update(T entity)
        {
            // Attaching the entity and then marking it Modified makes Save write every column of
            // the entity, not only the ones that changed.
            var ReturnValue = Table.Attach(entity);
            DataContext.Entry(entity).State = EntityState.Modified;
            return ReturnValue != null;
        }

        /// <summary>
        /// Follows the same steps as Update, so Save writes the entity's current values.
        /// </summary>
        public bool SoftDelete(T entity)
        {
            var ReturnValue = Table.Attach(entity);
            DataContext.Entry(entity).State = EntityState.Modified;
            return ReturnValue != null;
        }

        public virtual void HardDelete(object id)
        {
            // Find returns null when no row has this key, and then there is nothing to remove.
            T entityToDelete = Table.Find(id);
            if (entityToDelete != null)
                HardDelete(entityToDelete);
            Save();
        }

        public virtual void HardDelete(T entityToDelete)
        {
            // A detached entity has to be attached first, or Remove has nothing tracked to mark
            // Deleted.
            if (DataContext.Entry(entityToDelete).State == EntityState.Detached)
            {
                Table.Attach(entityToDelete);
            }
            Table.Remove(entityToDelete);
        }

        public int Save()
        {
            return DataContext.SaveChanges();
        }

        public IEnumerable<T> SelectAll(Func<T, bool> condition)
        {
            return Table.Where(condition).AsEnumerable();
        }
    }
}
