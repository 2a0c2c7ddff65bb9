/*
 * Stores, lists, fetches and soft-deletes documents whose bytes live in an S3 bucket and whose
 * metadata lives in the Documents table. Create checks the folder and file, sends the bytes
 * through Upload (a single request up to 5 MiB, multipart above that), then saves a Document row
 * whose Url holds the returned object key and clears the ProgramFolder and Document cache entries.
 * Download finds the active row, strips a root-url and bucket prefix from Url to get the key, and
 * reads the object fully into memory. Each S3 call builds its own client from the static
 * credential, proxy and bucket settings, with the region fixed to US East 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using ContractManager.Contract.Common;
using ContractManager.Contract.Models;
using ContractManager.Contract.QueryFilters;
using ContractManager.Contract.Services;
using ContractManager.Entities;
using ContractManager.Entities.Common;
using ContractManager.Services.Common;
using ContractManager.Utilities.Common;
using ContractManager.Utilities.Exceptions;
using ContractManager.Utilities.Utilities;

namespace ContractManager.Services.Services
{
    public class DocumentService : IDocumentService
    {
        /// <summary>
        /// Static readonly settings are read once, when the type is first used, so configuration
        /// changes take effect only in a new process.
        /// </summary>
        private static readonly string AwsAccessKey = AppConfig.Get("AWS.AccessKey");
        private static readonly string ProxyHost = AppConfig.Get("Proxy.Host");
        private static readonly string ProxyPort = AppConfig.Get("Proxy.Port");
        /// <summary>
        /// Defaults to "false" when the setting is missing, so Boolean.Parse below gets text it can
        /// parse; any value other than true or false (case-insensitive) makes every S3 call throw
        /// FormatException.
        /// </summary>
        private static readonly string ProxyEnabled = AppConfig.Get("Proxy.IsEnabled") ?? "false";
        private static readonly string AwsSecretKey = AppConfig.Get("AWS.SecretKey");
        private static readonly string BucketName = AppConfig.Get("AWS.Bucket.name");
        private static readonly string RootUrl = AppConfig.Get("AWS.RootUrl");
        /// <summary>
        /// Turns saved Document entities into DocumentModel results for Create and Get; Download
        /// builds its model by hand because it also carries the file bytes.
        /// </summary>
        private readonly IEntityToModelMapper<Document, DocumentModel> _mapper;

        public DocumentService(IEntityToModelMapper<Document, DocumentModel> mapper)
        {
            _mapper = mapper;
        }

        /// <summary>
        /// Copies from the stream's current position to its end into a growable buffer and returns
        /// a copy of the bytes; the whole content is held in memory.
        /// </summary>
        private static byte[] ReadFully(Stream input)
        {
            using (var ms = new MemoryStream())
            {
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Throws RuleViolation when no active document has this id. That exception passes through
        /// the first catch unchanged, while any other failure (database, proxy settings, S3) is
        /// logged and replaced by a generic RuleViolation, so callers see only one exception type.
        /// </summary>
        public DocumentModel Download(int id)
        {
            try
            {
                // Only reads go through this scope; Save is never called here.
                using (var scope = new ContractManagerTransactionalScope(false))
                {
                    var attachment = scope.Container.Documents
                        .SingleOrDefault(s => s.Id == id && s.IsActive);
                    if (attachment == null)
                    {
                        throw new RuleViolation("Document not found");
                    }

                    // Removes a "{RootUrl}/{BucketName}/" prefix when Url has one: with RootUrl R
                    // and bucket B, "R/B/abc_report.pdf" gives "abc_report.pdf". A Url that is
                    // already a bare key, as Create stores it, passes through unchanged.
                    string keyName = attachment.Url.Replace($"{RootUrl}/{BucketName}/", string.Empty);
                    AmazonS3Config amazonS3Config = new AmazonS3Config();
                    // Proxy values are used only when enabled; a null ProxyPort converts to 0, and
                    // non-numeric text throws FormatException, which the general catch turns into
                    // a RuleViolation.
                    if (Boolean.Parse(ProxyEnabled))
                    {
                        amazonS3Config.ProxyHost = ProxyHost;
                        amazonS3Config.ProxyPort = Convert.ToInt32(ProxyPort);
                    }
                    amazonS3Config.RegionEndpoint = RegionEndpoint.USEast1;
                    using (var s3Client = new AmazonS3Client(AwsAccessKey,
                        AwsSecretKey, amazonS3Config))
                    {
                        using (var response =
                            s3Client.GetObject(BucketName, keyName))
                        {
                            // The object is buffered before the response and client are disposed,
                            // so Data stays usable after the using blocks close.
                            var data = ReadFully(response.ResponseStream);
                            return new DocumentModel
                            {
                                Id = attachment.Id,
                                Name = attachment.Name,
                                DocType = attachment.DocType,
                                Data = data
                            };
                        }
                    }
                }
            }
            catch (RuleViolation)
            {
                // Rethrown as-is so "Document not found" reaches the caller instead of the generic
                // message below.
                throw;
            }
            catch (Exception ex)
            {
                LogingUtil.Error("ContractManager.Services.DocumentServices", ex, "Aws exception");
                throw new RuleViolation("Something went wrong while uploading the document.Admin has been notified");
            }
        }

        /// <summary>
        /// Checks run in order: folder exists and its program is active, then a file is present.
        /// The upload happens before the row is added, so if Save throws after a successful upload,
        /// the object stays in the bucket with no row pointing to it.
        /// </summary>
        public DocumentModel Create(int folderId, HttpPostedFile file)
        {
            using (var scope = new ContractManagerTransactionalScope(false))
            {
                var folder = ProgramFolder.Get(folderId);
                if (folder == null || !ProgramFolder.GetProgram(folder).IsActive)
                {
                    throw new RuleViolation("Folder not found");
                }
                if (file == null)
                {
                    throw new RuleViolation("Document is required");
                }
                var name = Path.GetFileNameWithoutExtension(file.FileName);
                var type = Path.GetExtension(file.FileName);
                // Decimal division, then Math.Round with round-half-to-even: 1,536 bytes gives 1.5
                // and rounds to 2, while 2,560 bytes gives 2.5 and also rounds to 2.
                var size = Math.Round(file.ContentLength / 1024M);
                GetFolderKey(folder);
                // Upload returns the object key, not a full URL, and that key is what gets stored
                // in Url.
                string url = Upload(file);
                var document = new Document
                {
                    Name = name,
                    DocType = type,
                    SizeInKb = size,
                    CreatedById = Context.Instance.CurrentUser.Id,
                    DateCreated = DateTime.UtcNow,
                    ProgramFolder = folder,
                    Program = ProgramFolder.GetProgram(folder),
                    Url = url,
                    IsActive = true                   
                };

                scope.Container.Documents.Add(document);
                scope.Save();

                // Cache entries are cleared only after Save succeeds; if Save throws, the cache is
                // left as it was.
                CacheManager.Remove("ProgramFolder");
                CacheManager.Remove("Document");
                return _mapper.Map(document);
            }
        }

        /// <summary>
        /// Walks up Parent links, putting the parent's name in front at each step. At the root it
        /// adds the root's name and, when one is set, the program's name; the result ends with a
        /// slash. A cycle in Parent links would make the loop run forever.
        /// </summary>
        private string GetFolderKey(ProgramFolder folder)
        {
            string key = "";
            while (true)
            {
                if (folder.Parent == null)
                {
                    key = folder.Name + "/" + key;
                    if (folder.Program != null)
                    {
                        key = folder.Program.Name + "/" + key;                        
                    }
                    break;
                }

                key = GetParentName(folder) + "/" + key;
                folder = folder.Parent;
            }
            return key;
        }

        /// <summary>
        /// Soft delete: the row is only flagged inactive and the S3 object is kept, so Download and
        /// Get stop returning it. A document whose program is inactive is treated as missing.
        /// </summary>
        public GenericIdModel<int> Delete(int id)
        {
            using (var scope = new ContractManagerTransactionalScope(false))
            {
                var document = scope.Container.Documents.SingleOrDefault(d => d.Id == id && d.IsActive);
                if (document == null || !document.Program.IsActive)
                {
                    throw new RuleViolation("Document not found");
                }
                document.IsActive = false;              
                scope.Save();
                // Cleared after the flag is saved so later reads under these keys do not serve the
                // deleted document.
                CacheManager.Remove("ProgramFolder");
                CacheManager.Remove("Document");
                return new GenericIdModel<int>
                {
                    Id = id
                };
            }
        }

        /// <summary>
        /// Lists active documents of active programs, highest id first; a FolderId of 0 means all
        /// folders. PageHelper cuts out the page and supplies the total page and record counts,
        /// which go into the result along with the filter's page size, page number and
        /// server-paging flag.
        /// </summary>
        public Page<DocumentModel> Get(DocumentQueryFilter filter)
        {
            var query = Context.Instance.Container.Documents.Where(e => e.IsActive && e.Program.IsActive);
            if (filter.FolderId != 0)
            {
                query = query.Where(e => e.Folder_Id == filter.FolderId);
            }
            // The sort comes before paging so page boundaries depend on Id, not on whatever order
            // the database picks.
            var queryResult = PageHelper<Document>.ApplyPaging(query.OrderByDescending(e => e.Id), filter);
            return new MappedPage<DocumentModel>(_mapper.MapList(queryResult.Data), filter.PageSize, filter.PageNo,
                queryResult.TotalPage, queryResult.TotalRecords, filter.ServerPaging, null);
        }

        private string GetParentName(ProgramFolder folder)
        {
            // Returns null for a root folder; GetFolderKey calls this only on folders that have a
            // parent.
            return folder.Parent?.Name;
        }

        /// <summary>
        /// Builds the key from a new GUID, an underscore and the client's file name, so two uploads
        /// with the same name get different keys. The catch covers both paths, so a multipart
        /// failure is logged twice, once in UploadInChunks and once here, then surfaces as the
        /// generic RuleViolation.
        /// </summary>
        private string Upload(HttpPostedFile file)
        {
            try
            {
                // The limit is 5 × 2^20 = 5,242,880 bytes; a file of exactly that size still goes
                // up in one PutObject.
                if (file.ContentLength > (5 * Math.Pow(2, 20)))
                {
                    return UploadInChunks(file);
                }
                AmazonS3Config amazonS3Config = new AmazonS3Config();
                if (Boolean.Parse(ProxyEnabled))
                {
                    amazonS3Config.ProxyHost = ProxyHost;
                    amazonS3Config.ProxyPort = Convert.ToInt32(ProxyPort);
                }
                amazonS3Config.RegionEndpoint = RegionEndpoint.USEast1;

                using (var amazonS3Client = new AmazonS3Client(AwsAccessKey, AwsSecretKey, amazonS3Config))
                {
                    string uniqueKey = $"{Guid.NewGuid()}_{file.FileName}";
                    var request = new PutObjectRequest
                    {
                        BucketName = BucketName,
                        Key = uniqueKey,
                        InputStream = file.InputStream
                    };
                    amazonS3Client.PutObject(request);
                    return uniqueKey;
                }
            }
            catch (Exception ex)
            {
                LogingUtil.Error("ContractManager.Services.DocumentServices", ex, "Aws exception");
                throw new RuleViolation("Something went wrong while uploading the document.Admin has been notified");
            }
        }

        /// <summary>
        /// Runs the S3 multipart sequence: initiate to get an UploadId, send numbered parts read
        /// from the same input stream at increasing FilePosition, then complete with the collected
        /// part ETags. A failure after initiation aborts the upload so S3 drops the stored parts,
        /// then rethrows to Upload.
        /// </summary>
        private string UploadInChunks(HttpPostedFile file)
        {
            AmazonS3Config amazonS3Config = new AmazonS3Config();
            if (Boolean.Parse(ProxyEnabled))
            {
                amazonS3Config.ProxyHost = ProxyHost;
                amazonS3Config.ProxyPort = Convert.ToInt32(ProxyPort);
            }
            amazonS3Config.RegionEndpoint = RegionEndpoint.USEast1;
            using (var amazonS3Client = new AmazonS3Client(AwsAccessKey, AwsSecretKey, amazonS3Config))
            {
                var uploadResponses = new List<UploadPartResponse>();
                string uniqueKey = $"{Guid.NewGuid()}_{file.FileName}";
                InitiateMultipartUploadRequest initiateRequest = new InitiateMultipartUploadRequest
                {
                    BucketName = BucketName,
                    Key = uniqueKey
                };

                // Initiation sits outside the try, so if it fails there is no UploadId to abort
                // and the exception goes straight to Upload.
                InitiateMultipartUploadResponse initResponse = amazonS3Client.InitiateMultipartUpload(initiateRequest);
                long contentLength = file.ContentLength;
                long partSize = (long)(5 * Math.Pow(2, 20)); // 5 MB
                try
                {
                    long filePosition = 0;
                    // Part numbers start at 1. A 12 MiB file sends parts 1, 2 and 3 at offsets 0,
                    // 5 MiB and 10 MiB, and the loop stops once filePosition reaches 15 MiB.
                    for (int i = 1; filePosition < contentLength; i++)
                    {
                        UploadPartRequest uploadRequest = new UploadPartRequest
                        {
                            BucketName = BucketName,
                            Key = uniqueKey,
                            UploadId = initResponse.UploadId,
                            PartNumber = i,
                            PartSize = partSize,
                            FilePosition = filePosition,
                            InputStream = file.InputStream,
                            Timeout = TimeSpan.FromMinutes(120)
                        };

                        // upload part and add response to our list.
                        uploadResponses.Add(amazonS3Client.UploadPart(uploadRequest));

                        filePosition += partSize;

                    }
                    CompleteMultipartUploadRequest completeRequest = new CompleteMultipartUploadRequest
                    {
                        BucketName = BucketName,
                        Key = uniqueKey,
                        UploadId = initResponse.UploadId
                    };
                    // S3 needs each part's number and ETag to assemble the object; responses were
                    // added in part-number order.
                    completeRequest.AddPartETags(uploadResponses);
                    CompleteMultipartUploadResponse completeUploadResponse =
                        amazonS3Client.CompleteMultipartUpload(completeRequest);
                    // The key S3 reports for the finished object is what Create stores in Url.
                    return completeUploadResponse.Key;
                }
                catch (Exception exception)
                {
                    LogingUtil.Error("Services.DocumentUpload", exception, "Default");
                    AbortMultipartUploadRequest abortMpuRequest = new AbortMultipartUploadRequest
                    {
                        BucketName = BucketName,
                        Key = uniqueKey,
                        UploadId = initResponse.UploadId
                    };
                    // Aborting releases the parts already stored under this UploadId.
                    amazonS3Client.AbortMultipartUpload(abortMpuRequest);
                    // A bare throw keeps the original stack trace for Upload's handler.
                    throw;
                }
            }
        }
    }
}
