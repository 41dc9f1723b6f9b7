/*
 * Implements IProgramDataProvider; GetDeepLinkedProgram takes an id, a callback that receives a
 * MediaContentModel, and a handler for exceptions.
 */
using MIVEVEX.Xbox.Common;
using MIVEVEX.Xbox.Data.Models;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services;
using Microsoft.Xbox.Storage;
using System;
using System.Net.NetworkInformation;


namespace MIVEVEX.Xbox.Data
{
    public class ProgramDataProvider : IProgramDataProvider
    {
        public void GetDeepLinkedProgram(string id, Action<MediaContentModel> callback, Action<Exception> actionOnException)
        {
           
        }
    }
}
