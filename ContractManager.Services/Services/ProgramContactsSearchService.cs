/*
 * Serves paged, name-searchable lookup lists for five kinds of contact record: prime contractors,
 * awarding offices, awarding agencies, department-of-records coordinators and the InventoriedBies
 * set. Each method runs the same pipeline. It takes the active rows from the shared
 * Context.Instance.Container and narrows them by an optional name fragment. It sorts them by name
 * and hands the ordered query to PageHelper for paging. It then projects the page to Id/Name pairs
 * wrapped in a MappedPage. The methods keep no state of their own and can be called in any order.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services;
using ContractManager.Entities;
using ContractManager.Entities.Common;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;
using ContractManager.Utilities.Helpers;


namespace ContractManager.Services.Services
{
    public class ProgramContactsSearchService : IProgramContactsSearchService
    {      
        /// <summary>
        /// Returns one page of active prime contractors. The four methods below repeat this
        /// pipeline on their own sets, so a change to search, order or paging here leaves them
        /// behaving differently unless it is copied to them.
        /// </summary>
        public Page<GenericIdAndNameModel<int>> PrimeContractors(GenericNameQueryFilter filter)
        {
            // Inactive rows are dropped before any other step, so a name search never surfaces
            // them and they are not part of the query the totals are taken from.
            var data = Context.Instance.Container.PrimeContractors.Where(e => e.IsActive);
            // A null filter becomes a default one, so callers may omit it and the paging values
            // come from GenericNameQueryFilter's defaults; this must run before filter.Name is
            // read below.
            if (filter == null)
                filter = new GenericNameQueryFilter();

            // A null or empty name skips the search and keeps every active row.
            if (!string.IsNullOrEmpty(filter.Name))
            {
                // Case-insensitive substring match made by lowering both sides, so the fragment
                // "ace" matches both "ACE Ltd" and "Pacer Inc".
                data = data.Where(e => e.Name.ToLower().Contains(filter.Name.ToLower()));
            }

            // Sorting is descending by name, so "Zeta" comes on page 1 ahead of "Alpha"; the
            // sorted query is what PageHelper pages.
            var page = PageHelper<PrimeContractor>.ApplyPaging(data.OrderByDescending(e => e.Name), filter);

            // Page size, page number and the server-paging flag are echoed from the filter, while
            // total pages and total records come from the paging result; only Id and Name survive
            // the projection.
            return new MappedPage<GenericIdAndNameModel<int>>(
                page.Data.Select(e => new GenericIdAndNameModel<int>()
                {
                    Id = e.Id,
                    Name = e.Name,
                }).ToList(),
                    filter.PageSize, filter.PageNo, page.TotalPage, page.TotalRecords, filter.ServerPaging);
        }

        public Page<GenericIdAndNameModel<int>> AwardingOffices(GenericNameQueryFilter filter)
        {
            var data = Context.Instance.Container.AwardingOffices.Where(e => e.IsActive);
            if (filter == null)
                filter = new GenericNameQueryFilter();

            if (!string.IsNullOrEmpty(filter.Name))
            {
                data = data.Where(e => e.Name.ToLower().Contains(filter.Name.ToLower()));
            }

            // Same pipeline as PrimeContractors, over awarding offices.
            var page = PageHelper<AwardingOffice>.ApplyPaging(data.OrderByDescending(e => e.Name), filter);

            return new MappedPage<GenericIdAndNameModel<int>>(
                page.Data.Select(e => new GenericIdAndNameModel<int>()
                {
                    Id = e.Id,
                    Name = e.Name,
                }).ToList(),
                    filter.PageSize, filter.PageNo, page.TotalPage, page.TotalRecords, filter.ServerPaging);

        }

        public Page<GenericIdAndNameModel<int>> AwardingAgencies(GenericNameQueryFilter filter)
        {
            var data = Context.Instance.Container.AwardingAgencies.Where(e => e.IsActive);
            if (filter == null)
                filter = new GenericNameQueryFilter();
            if (!string.IsNullOrEmpty(filter.Name))
            {
                data = data.Where(e => e.Name.ToLower().Contains(filter.Name.ToLower()));
            }

            var page = PageHelper<AwardingAgency>.ApplyPaging(data.OrderByDescending(e => e.Name), filter);

            return new MappedPage<GenericIdAndNameModel<int>>(
                page.Data.Select(e => new GenericIdAndNameModel<int>()
                {
                    Id = e.Id,
                    Name = e.Name,
                }).ToList(),
                    filter.PageSize, filter.PageNo, page.TotalPage, page.TotalRecords, filter.ServerPaging);


        }

        public Page<GenericIdAndNameModel<int>> DepartmentOfRecordsCoordinatores(GenericNameQueryFilter filter)
        {
            var data = Context.Instance.Container.DepartmentOfRecordsCoordinators.Where(e => e.IsActive);
            if (filter == null)
                filter = new GenericNameQueryFilter();
            if (!string.IsNullOrEmpty(filter.Name))
            {
                data = data.Where(e => e.Name.ToLower().Contains(filter.Name.ToLower()));
            }

            var page = PageHelper<DepartmentOfRecordsCoordinator>.ApplyPaging(data.OrderByDescending(e => e.Name), filter);

            return new MappedPage<GenericIdAndNameModel<int>>(
                page.Data.Select(e => new GenericIdAndNameModel<int>()
                {
                    Id = e.Id,
                    Name = e.Name,
                }).ToList(),
                    filter.PageSize, filter.PageNo, page.TotalPage, page.TotalRecords, filter.ServerPaging);


        }

        /// <summary>
        /// Same pipeline as PrimeContractors, over the InventoriedBies set.
        /// </summary>
        public Page<GenericIdAndNameModel<int>> InventoriedBies(GenericNameQueryFilter filter)
        {
            var data = Context.Instance.Container.InventoriedBies.Where(e => e.IsActive);
            if (filter == null)
                filter = new GenericNameQueryFilter();
            if (!string.IsNullOrEmpty(filter.Name))
            {
                data = data.Where(e => e.Name.ToLower().Contains(filter.Name.ToLower()));
            }

            var page = PageHelper<InventoriedBy>.ApplyPaging(data.OrderByDescending(e => e.Name), filter);

            return new MappedPage<GenericIdAndNameModel<int>>(
                page.Data.Select(e => new GenericIdAndNameModel<int>()
                {
                    Id = e.Id,
                    Name = e.Name,
                }).ToList(),
                    filter.PageSize, filter.PageNo, page.TotalPage, page.TotalRecords, filter.ServerPaging);
        }
    }
}
