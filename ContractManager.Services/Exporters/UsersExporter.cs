/*
 * Builds an Excel workbook of users fetched from IUserService and returns it as a new
 * MemoryStream. The first row holds seven column titles, followed by one numbered row per user.
 * Server paging is switched off so every matching user is exported rather than one page. Rows and
 * cells are created through base-class helpers (HighlightedRow, DataRow, SetValue) that write into
 * its Workbook.
 */
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using ContractManager.Contract.Common;
using ContractManager.Contract.Exporters;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Helpers;
using NPOI.SS.UserModel;

namespace ContractManager.Services.Exporters
{
    public class UsersExporter : ExcelExporterBase, IUsersExporter
    {
        private readonly IUserService _service;

        public UsersExporter(IUserService service)
        {
            _service = service;
        }

        public MemoryStream Export(UserQueryFilter filter)
        {

            // With a null filter, the export runs with the default filter criteria.
            if (filter == null)
                filter = new UserQueryFilter();

            // This modifies the caller's filter object as well.
            filter.ServerPaging = false;
            Page<ContractManager.Contract.Models.UserModel> data = _service.Get(filter);

            using (MemoryStream stream = new MemoryStream())
            {
                int rowOffset = 0;
                // The post-increment puts the titles in row 0 and the first user in row 1.
                IRow firstRow = HighlightedRow(rowOffset++);

                SetValue(firstRow, 0, "SNo.", Style.RowTitle);
                SetValue(firstRow, 1, "Name", Style.RowTitle);
                SetValue(firstRow, 2, "Login", Style.RowTitle);
                SetValue(firstRow, 3, "Mobile", Style.RowTitle);
                SetValue(firstRow, 4, "Email", Style.RowTitle);
                SetValue(firstRow, 5, "Type", Style.RowTitle);
                SetValue(firstRow, 6, "LastLogin", Style.RowTitle);

                // Each user is paired with its zero-based index; SNo. is index + 1, so the first
                // user gets 1.
                foreach (var entry in data.Data.Select((value, index) => new { index, value }))
                {
                    var item = entry.value;

                    IRow row = DataRow(rowOffset++);

                    SetValue(row, 0, entry.index + 1);
                    // The name is first and last name joined by one space.
                    SetValue(row, 1, $"{item.Contact.FirstName} {item.Contact.LastName}");

                    SetValue(row, 2, item.UserName);
                    SetValue(row, 3, item.Contact.Phone);
                    SetValue(row, 4, item.Contact.Email);
                    SetValue(row, 5, item.UserType.Name);
                    // Only the date part of LastLogin is written.
                    SetValue(row, 6, item.LastLogin, DateTimeHelper.DateStringType.Date);


                }

                Workbook.Write(stream);
                // The bytes are copied into a new stream because the using block disposes the
                // original; the copy starts at position 0.
                return new MemoryStream(stream.ToArray());
            }
        }
    }
}
