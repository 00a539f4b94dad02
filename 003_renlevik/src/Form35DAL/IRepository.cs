/*
 * Defines the generic data-access contract for reference-type entities with a parameterless
 * constructor: reads filtered by predicate, inserts and updates that report success as a bool,
 * deletes by entity or by id, and a Save that returns an int.
 */
using System;
using System.Collections.Generic;

namespace renlevik.Form35DAL
{
    public interface IRepository<T> where T : class, new()
    {
        IEnumerable<T> SelectAll();
        IEnumerable<T> SelectAll(Func<T, bool> condition);
        T FirstOrDefault();
        T FirstOrDefault(Func<T, bool> condition);
        bool Insert(T entity);
        bool Update(T entity);
        bool SoftDelete(T entity);
        void HardDelete(object id);
        void HardDelete(T entityToDelete);
        int Save();
    }
}
