/*
 * Manages performance places as named records that are soft-deleted by clearing IsActive rather
 * than removed. Get reads active places through the shared context and pages them. Create, Update
 * and Delete each work inside their own ContractManagerTransactionalScope, save, and then clear
 * the "PerformancePlace" cache entry. Names are compared case-insensitively, by lowering both
 * sides, both when searching and when checking for duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services;
using ContractManager.Entities;
using ContractManager.Entities.Common;
using ContractManager.Services.Common;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;
using ContractManager.Utilities.Helpers;

namespace ContractManager.Services.Services
{
    public class PerformancePlaceService : IPerformancePlaceService
    {
        public Page<PerformancePlaceModel> Get(PerformanacePlaceQueryFilter filter)
        {
            // Only active places are listed, so places removed by Delete drop out here.
            var query = Context.Instance.Container.PerformancePlaces.Where(e => e.IsActive);
            // A null or empty name skips the filter; otherwise the match is a case-insensitive
            // substring test, so "hall" matches "Main Hall".
            if (!string.IsNullOrEmpty(filter.Name))
                query = query.Where(e => e.Name.ToLower().Contains(filter.Name.ToLower()));

            // Sorting by name before paging keeps page boundaries stable between requests.
            var page = PageHelper<PerformancePlace>.ApplyPaging(query.OrderBy(e => e.Name), filter);

            return new MappedPage<PerformancePlaceModel>(page.Data.Select(e => new PerformancePlaceModel
            {
                Id = e.Id,
                Name = e.Name,
                TreePosition=e.TreePosition
            }).ToList(), filter.PageSize, filter.PageNo, page.TotalPage, page.TotalRecords, filter.ServerPaging);
        }

        public PerformancePlaceModel Create(PerformancePlaceModel model)
        {
            // The duplicate check runs against every stored place, inactive ones included, so a
            // name held by a deleted place is rejected too.
            using (var scope = new ContractManagerTransactionalScope())
            {
				//Check duplicate
                if (scope.Container.PerformancePlaces.Any(p => p.Name.ToLower().Equals(model.Name.ToLower())))
                {
                    throw new RuleViolation("Place already exist");
                }


                var performancePlace = new PerformancePlace
                {
                    Name=model.Name,
                    IsActive=true
                };
                scope.Container.PerformancePlaces.Add(performancePlace);
                scope.Save();
                // The cache entry is cleared only after Save returns, so a save that throws leaves
                // the cache as it was.
                CacheManager.Remove("PerformancePlace");

                // The Id is read after Save, once the store has assigned it.
                return new PerformancePlaceModel
                {
                    Id = performancePlace.Id,
                    Name=model.Name
                };
            }
        }

        public PerformancePlaceModel Update(int id, PerformancePlaceModel model)
        {
            using (var scope = new ContractManagerTransactionalScope())
            {
				var performancePlace = scope.Container.PerformancePlaces.SingleOrDefault(p => p.Id == id);
                if (performancePlace == null)
                {
                    throw new RuleViolation("Place not exist");
                }

                // A copy of the values before the rename, for the audit log.
                var old = scope.Container.Entry(performancePlace).CurrentValues.ToObject();

                // Excluding the place's own id lets a rename that only changes case, such as
                // "hall" to "Hall", pass the check.
                if (scope.Container.PerformancePlaces.Any(p => p.Id != id && p.Name.ToLower().Equals(model.Name.ToLower())))
                {
                    throw new RuleViolation("Place already exist");
                }

                performancePlace.Name=model.Name;

                scope.Save();
                CacheManager.Remove("PerformancePlace");

                // The log receives both the saved entity and the copy taken before the rename, so
                // old and new values can be compared.
                DbLogger.Log(performancePlace, old);

                return new PerformancePlaceModel
                {
                    Id = performancePlace.Id,
                    Name=model.Name
                };
            }
        }

        public GenericIdAndNameModel<int> Delete(int id)
        {
            using (var scope = new ContractManagerTransactionalScope())
            {
                // Only an active place can be deleted, so a second Delete on the same id throws
                // "Place not exist".
                var performancePlace = scope.Container.PerformancePlaces.SingleOrDefault(p => p.Id == id && p.IsActive);

                if (performancePlace == null)
                {
                    throw new RuleViolation("Place not exist");
                }

                // Clearing the flag keeps the row in the store while Get stops listing it.
                performancePlace.IsActive = false;
                scope.Save();
                CacheManager.Remove("PerformancePlace");

                return new GenericIdAndNameModel<int> { Id = performancePlace.Id };
            }
        }
    }
}
