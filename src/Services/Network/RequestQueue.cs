/*
 * Routes requests either straight to the executor or, for sync requests, through an observable
 * queue that is drained as soon as an item is added. Sync request bodies are written to the
 * offline database before sending and deleted once a send completes without a transport error, so
 * undelivered messages stay stored. A reachability probe runs before each send; when it fails a
 * NetworkUnavailableException ends the send and addRequest returns null. The processing flag stops
 * the CollectionChanged handler from re-entering the drain loop when the loop itself removes
 * items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using ValneTia.Services.Interface;
using Services.Interface;
using Newtonsoft.Json;
using Offline_Data.Interfaces;
using RestSharp;
using Models.Entities.Messages;

namespace Services.Network {
    public class RequestQueue : IRequestQueue {
        private IRequestExecutor executor;
        private IApplicationDatabaseManager database;
        /// <summary>
        /// Holds only sync requests; queueRequest is its one place of insertion.
        /// </summary>
        private ObservableCollection<IServiceRequest> queue = new ObservableCollection<IServiceRequest>();
        private bool processing;

        public RequestQueue(IRequestExecutor executorIn, IApplicationDatabaseManager databaseManager) {
            executor = executorIn;
            database = databaseManager;
            queue.CollectionChanged += Queue_CollectionChanged;
        }

        /// <summary>
        /// Fires for removals as well as additions; while processing is true those events are
        /// ignored.
        /// </summary>
        private void Queue_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if (!processing) {
                processing = true;
                processRequests();
            }
        }

        private void processRequests() {
            // Both the probe failure and the stop check below end the loop by clearing processing.
            while (queue.Count > 0 && processing) {
                var item = queue.First();
                if (NetworkCheck.isServerUnreachable()) {
                    processing = false;
                    shelfAllRequests();
                }

                executeRequest(item);

                // A request still queued after a transport error waits for the next add, which
                // starts processing again.
                if (queue.Count == 0 || queue.Contains(item)) {
                    // Stops when the queue is empty or the head request is still present because
                    // its send hit a transport error.
                    processing = false;
                }
            }
        }

        private void shelfAllRequests() {
            foreach (IServiceRequest sr in queue) {
                shelfRequest(sr);
            }
        }

        public IRestResponse addRequest(IServiceRequest request) {
            try {
                // Non-sync requests bypass the queue and return the executor's response; sync
                // requests return null, their send having already run inside queue.Add.
                if (!request.IsSyncRequest) {
                    return executeRequest(request);
                }
                queueRequest(request);
                return null;
            }
            catch (NetworkUnavailableException) {
                return null;
            }
        }

        private IRestResponse executeRequest(IServiceRequest request) {
            if (request.IsSyncRequest) {
                // Stored before every send, so the messages survive if the send fails or throws.
                shelfRequest(request);
            }
            if (NetworkCheck.isServerUnreachable()) {
                throw new NetworkUnavailableException();
            }
            IRestResponse result = executor.executeRequest(request);
            // Only a transport error keeps the request; HTTP error statuses such as 500 still
            // count as delivered because ErrorException is null.
            if (result == null || result.ErrorException == null) {
                if (request.IsSyncRequest) {
                    removeShelvedRecords(request);
                    queue.Remove(request);
                } else {
                    // Requests passed straight from addRequest were never queued, so this removes
                    // nothing for them.
                    queue.Remove(request);
                }
            }
            return result;
        }

        /// <summary>
        /// Shape of a sync body: an object with a Messages array of ClientMessage.
        /// </summary>
        public class DeserializedMessages {
            public List<ClientMessage> Messages { get; set; }
        }

        private void removeShelvedRecords(IServiceRequest request) {
            List<ClientMessage> messages = new List<ClientMessage>();

            // Uses the first RequestBody parameter; a request without one leaves the message list
            // empty and touches no records.
            Parameter parameter = request.Parameters.Where(p => p.Type == ParameterType.RequestBody).FirstOrDefault();
            if (parameter != null) {
                string json = parameter.Value as string;
                messages = JsonConvert.DeserializeObject<DeserializedMessages>(json).Messages;
            }

            foreach (var message in messages) {
                database.getOfflineData().deleteRecord(message);
            }
        }

        private void queueRequest(IServiceRequest request) {
            queue.Add(request);
        }

        private void shelfRequest(IServiceRequest request) {
            List<ClientMessage> messages = new List<ClientMessage>();
            
           Parameter parameter = request.Parameters.Where(p => p.Type == ParameterType.RequestBody).FirstOrDefault();
            if (parameter != null) {
                string json = parameter.Value as string;
                messages = JsonConvert.DeserializeObject<DeserializedMessages>(json).Messages;
            }

            foreach (var message in messages) {
                message.serialize();
                database.getOfflineData().insertRecord(message);
                
            }
        }
    }
}
