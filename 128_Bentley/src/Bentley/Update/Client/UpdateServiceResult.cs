/*
 * Collects what a client update check produced: the product update items and two HTTP status codes
 * for connection and service errors, both OK until set.
 */
using Bentley.Engagement.UpdateService.V1.Models;
using System.Collections.Generic;
using System.Net;

namespace Bentley.Update.Client
{
    class UpdateServiceResult
    {
        public List<ProductUpdateItem> ProductUpdateItems;
        public HttpStatusCode ServiceConnectionErrorCode = System.Net.HttpStatusCode.OK;
        public HttpStatusCode ServiceErrorCode = System.Net.HttpStatusCode.OK;

        public UpdateServiceResult()
        {

        }
    }
}
