/*
 * Two round-trip samples build the same model object. The first turns it into a JSON string with
 * JsonConvert and parses it back. The second writes it as BSON into a memory stream, logs those
 * bytes as Base64, then reads them back through a BsonReader. Each sample logs one value from the
 * restored object.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using UnityEngine;
using System.IO;

namespace DustinHorne.Json.Examples
{
    public class JNSimpleObjectSample
    {
        public void Sample()
        {
            JNSimpleObjectModel simpleObject = new JNSimpleObjectModel
            {
                IntValue = 5,
                FloatValue = 4.98f,
                StringValue = "Simple Object",
                IntList = new List<int>() {4, 7, 25, 34},
                ObjectType = JNObjectType.BaseClass
            };

            // The public properties become JSON fields, and the list becomes an array; the parse
            // on the next line rebuilds a new object with the same values.
            var json = JsonConvert.SerializeObject(simpleObject);

            JNSimpleObjectModel loadedSimpleObject = JsonConvert.DeserializeObject<JNSimpleObjectModel>(json);

            Debug.Log(loadedSimpleObject.IntList.Count);
        }
    }

    public class JNBsonSample
    {
        public void Sample()
        {
            JNSimpleObjectModel simpleObject = new JNSimpleObjectModel
            {
                IntValue = 5,
                FloatValue = 4.98f,
                StringValue = "Simple Object",
                IntList = new List<int>() {4, 7, 25, 34},
                ObjectType = JNObjectType.BaseClass
            };

            // Declared outside the first using block so the bytes outlive the write stream and can
            // feed the read stream below.
            byte[] bytes = new byte[0];

            using (MemoryStream ms = new MemoryStream())
            {
                using (BsonWriter writer = new BsonWriter(ms))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    serializer.Serialize(writer, simpleObject);
                }

                // Taken after the writer's using block has ended, so everything it wrote has been
                // flushed into the stream; MemoryStream.ToArray still works after the stream is
                // closed.
                bytes = ms.ToArray();

                // BSON is binary, so Base64 gives a printable form for the log.
                string data = System.Convert.ToBase64String(bytes);
                Debug.Log(data);
            }

            JNSimpleObjectModel loadedSimpleObject;

            using (MemoryStream ms = new MemoryStream(bytes))
            using (BsonReader reader = new BsonReader(ms))
            {
                JsonSerializer serializer = new JsonSerializer();
                loadedSimpleObject = serializer.Deserialize<JNSimpleObjectModel>(reader);
            }

            // Deserialize can return null, for example when the reader holds no object, so the log
            // is guarded.
            if(loadedSimpleObject != null)
            Debug.Log(loadedSimpleObject.StringValue);
        }
    }
}
