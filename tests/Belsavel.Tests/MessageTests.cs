/*
 * Checks that messages survive protobuf encoding through S8ProtobufTypeModel, which the
 * constructor installs as ProtobufMessage.Model. The tests cover nested messages, lists and
 * dictionaries, and a serializer built for each type the model defines. They also cover a change
 * event carried by type name inside a request, a game context that freezes once read yet still
 * takes patches, and the headers of API requests and responses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belsavel.Core.API;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Core.Protobuf;
using Belsavel.Game;
using Belsavel.Game.Trade;
using Xunit;

namespace Belsavel.Tests
{
    public class MessageTests
    {
        /// <summary>
        /// Marked as a protobuf contract but not part of the model, so serializing it must throw;
        /// it is the failing case of the first test.
        /// </summary>
        [ProtoBuf.ProtoContract]
        private class NotRegisteredMessage : ProtobufMessage
        {
        }

        public MessageTests()
        {
            // xUnit builds a new instance for every test, so each test starts with this model in
            // place before any message is encoded.
            ProtobufMessage.Model = S8ProtobufTypeModel.Instance;
        }

        [Fact]
        public void TypeModelRoundTripsNestedMessagesListsAndDictionaries()
        {
            var levels = new CityHallLevelDictionaryMessage();
            // The entry is read back through a cast to CityHallLevelMessage, so the round trip has
            // to restore the concrete type stored under key 2.
            levels.data[2] = new CityHallLevelMessage { id = 2, upgradeCoinCost = 500 };
            var constants = new AppConstantsMessage { orderAmountForMasteryStarSchedule = new IntToIntDictionaryMessage(new Dictionary<int, int> { { 1, 3 }, { 5, 8 } }) };

            var stream = new MemoryStream();
            S8ProtobufTypeModel.Instance.Serialize(stream, levels);
            stream.Position = 0;
            var levelsBack = (CityHallLevelDictionaryMessage)S8ProtobufTypeModel.Instance.Deserialize(stream, null, typeof(CityHallLevelDictionaryMessage));
            // DeepClone covers the dictionary wrapper without a stream; both pairs, 1 to 3 and 5
            // to 8, must come back.
            var constantsBack = (AppConstantsMessage)S8ProtobufTypeModel.Instance.DeepClone(constants);

            Assert.Equal(500, ((CityHallLevelMessage)levelsBack.data[2]).upgradeCoinCost);
            Assert.Equal(new Dictionary<int, int> { { 1, 3 }, { 5, 8 } }, constantsBack.orderAmountForMasteryStarSchedule.data);
            Assert.ThrowsAny<InvalidOperationException>(() => S8ProtobufTypeModel.Instance.Serialize(new MemoryStream(), new NotRegisteredMessage()));
        }

        [Fact]
        public void EveryRegisteredMessageBuildsItsSerializer()
        {
            // Gathers types from three assemblies and keeps those the model defines. Enums and
            // types without a public parameterless constructor are left out, because
            // Activator.CreateInstance below needs that constructor.
            var types = typeof(RequestMessage).Assembly.GetTypes().Concat(typeof(AppConstantsMessage).Assembly.GetTypes())
                .Concat(typeof(S8ProtobufTypeModel).Assembly.GetTypes())
                .Where(type => S8ProtobufTypeModel.Instance.IsDefined(type) && !type.IsEnum && type.GetConstructor(Type.EmptyTypes) != null)
                .ToList();
            foreach (Type type in types)
            {
                var message = (ProtobufMessage)Activator.CreateInstance(type);
                // Encoding and decoding an empty instance makes the model build that type's
                // serializer, so a type it cannot handle fails here.
                message.Deserialize(message.Serialize());
            }
            // Guards the filter itself: if it matched too few types, the loop above would pass
            // while testing almost nothing.
            Assert.True(types.Count > 400);
        }

        [Fact]
        public void ChangeEventTravelsWrappedInARequestAndUnwrapsByKey()
        {
            var changeEvent = new FertilizeBuildingChangeEventMessage(42, 7);
            changeEvent.ChangeEventMessage.time = 1700;
            // The wrapper keeps the event's type name in messageType and its bytes in messageData,
            // which is how the event is unwrapped below.
            var request = new RequestMessage("applyChanges") { changeEvents = new[] { new SelfDescribingProtobufMessage(changeEvent) } };

            var requestBack = new RequestMessage();
            requestBack.Deserialize(request.Serialize());
            SelfDescribingProtobufMessage wrapped = requestBack.changeEvents.Single();
            // Looks the type up by its simple name; Single throws if no type, or more than one,
            // has that name.
            Type type = typeof(RequestMessage).Assembly.GetTypes().Single(t => t.Name == wrapped.messageType);
            var unwrapped = (FertilizeBuildingChangeEventMessage)Activator.CreateInstance(type);
            unwrapped.Deserialize(wrapped.messageData);

            // The 42, the 7 and the time sit in different nested parts of the event, and each must
            // survive the double encoding.
            Assert.Equal(42UL, unwrapped.CellChangeEventMessage.cellId);
            Assert.Equal(1700L, unwrapped.ChangeEventMessage.time);
            Assert.Equal(7, unwrapped.proratedFertilizedCost);
        }

        [Fact]
        public void GameContextFreezesAfterReadingAndAPatchMergesIntoIt()
        {
            var sent = new GameContextMessage { SystemDataVersion = "v1", ChangeEventVersion = 3 };
            var context = new GameContextMessage();
            context.Deserialize(sent.Serialize());

            // Deserialize leaves the context frozen, so its setters throw from then on.
            Assert.Throws<InvalidOperationException>(() => context.SystemDataVersion = "v2");

            // A patch still merges into the frozen context: its one set field is taken, the unset
            // version keeps v1, and the context stays frozen.
            context.ApplyPatch(new GameContextMessage { SystemDataPatchId = "p1" });

            Assert.Equal("p1", context.SystemDataPatchId);
            Assert.Equal("v1", context.SystemDataVersion);
            Assert.Throws<InvalidOperationException>(() => context.SystemDataVersion = "v2");
        }

        [Fact]
        public void ApiRequestAndResponseReadTheirHeaders()
        {
            var request = new GetSideShopMessage("digest", "profile");
            // An error response with the maintenance code and the CallResultError type, sent
            // through a round trip so the flags are read from decoded data.
            var sent = new ResponseMessage(new ErrorMessage("down", (int)ErrorMessage.ErrorCode.MaintenanceErrorCode, ErrorMessage.ErrorType.CallResultError));
            var response = new ResponseMessage();
            response.Deserialize(sent.Serialize());
            var ok = new ResponseMessage();
            ok.callResult.success = true;
            ok.callResult.SessionToken = "token";
            var okBack = new ResponseMessage();
            okBack.Deserialize(ok.Serialize());

            Assert.True(request.RequestMessage.IsBlockingCall);
            Assert.Equal("getCityNextSideShop", request.RequestMessage.method);
            Assert.True(response.HasError);
            Assert.True(response.IsMaintenanceError);
            Assert.False(response.IsConnectionError);
            // Only the HTTPError type marks a connection error; the maintenance error above has
            // CallResultError and so is not one.
            Assert.True(new ResponseMessage(new ErrorMessage("offline", 0, ErrorMessage.ErrorType.HTTPError)).IsConnectionError);
            Assert.False(okBack.HasError);
            Assert.Null(okBack.ErrorMessage);
            Assert.Equal("token", okBack.SessionToken);
        }
    }
}
