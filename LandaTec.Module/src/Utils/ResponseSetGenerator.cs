/*
 * Builds or refreshes the Response objects of a ResponseSet from a FieldSet. PopulateResponseSet
 * either creates a set attached to the current object or deletes the set's existing responses. It
 * then walks the field details in Order and asks GetResponse for each one. GetResponse revives a
 * matching deleted response or falls back to CreateResponse, which picks the response class for
 * the field's runtime type from the lazily filled typeMap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.Data.Filtering;

using LandaTec.Module.Models.FieldSets;
using LandaTec.Module.Interfaces;
using LandaTec.Module.Models.ResponseSets;
using LandaTec.Module.Models.ResponseSets.ResponseTypes;
using LandaTec.Module.Models.FieldSets.FieldTypes;

using LandaTec.Module.Models.ResponseSets.ContentTypes;

namespace LandaTec.Module.Utils
{
    public class ResponseSetGenerator
    {
        /// <summary>
        /// Maps each concrete Field type to the Response type created for it. PopulateDictionary
        /// fills it on first use.
        /// </summary>
        private static Dictionary<System.Type, System.Type> typeMap = new Dictionary<Type, Type>();

        /// <summary>
        /// responses is passed by ref. When it is null, a new set is created and written back to
        /// the caller; otherwise it is refilled in place. currentobject must be a BaseObject,
        /// because its Session and Oid are read.
        /// </summary>
        public static void PopulateResponseSet(object currentobject, FieldSet fieldset, ref ResponseSet responses)
        {
            Session session = ((PersistentBase)(currentobject as BaseObject)).Session;

            List<Response> oldresponses = null;
            if (responses != null)
            {
                // The old responses are copied before Session.Delete so that GetResponse can still
                // match them by field and reuse them.
                oldresponses = new List<Response>();
                oldresponses.AddRange(responses.Response);
                session.Delete(responses.Response);
            }
            else
            {
                responses = new ResponseSet(session);
                responses.AttachedObjectOid = ((BaseObject)currentobject).Oid;
                responses.AttachedObjectType = currentobject.GetType();
            }
            if (fieldset != null)
            {
                // Sorting by Order ascending makes the loop, and so the added responses, follow
                // field order.
                fieldset.FieldDetails.Sorting.Add(new SortProperty("Order", DevExpress.Xpo.DB.SortingDirection.Ascending));
                foreach (FieldDetails details in fieldset.FieldDetails)
                {
                    Response response = GetResponse(details, responses, oldresponses);
                    // Visible is reduced to a single Default entry taken from the field details.
                    response.Visible.Clear();
                    response.Visible["Default"] = details.VisibleByDefault;
                    responses.Response.Add(response);
                }
                responses.Layout = fieldset.Layout;
            }
            // FieldSet is assigned even when null, while Layout keeps its earlier value in that
            // case.
            responses.FieldSet = fieldset;
        }

        /// <summary>
        /// A set with a non-empty Oid is searched in the database by set, field and field text. Any
        /// other set uses the copied old list, scanned for the same Field. A reused response is
        /// undeleted and saved. A new response takes its text, comment flag and order from the
        /// details.
        /// </summary>
        private static Response GetResponse(FieldDetails details, ResponseSet responses, List<Response> oldresponses)
        {
            Response response = null;
            if (responses.Oid != Guid.Empty)
            {
                List<CriteriaOperator> operators = new List<CriteriaOperator>();
                operators.Add(new BinaryOperator("ResponseSetOid", responses));
                operators.Add(new BinaryOperator("FieldDetails.Field", details.Field));
                operators.Add(new BinaryOperator("FieldText", details.Field.Text));
                // The true argument lets FindObject return objects already marked deleted, such as
                // those deleted in PopulateResponseSet.
                response = details.Session.FindObject<Response>(new GroupOperator(GroupOperatorType.And, operators.ToArray()), true);
            }
            else
                if (oldresponses != null)
                {
                    foreach (Response resp in oldresponses)
                    {
                        if (resp.FieldDetails.Field == details.Field)
                        {
                            response = resp;
                            break;
                        }
                    }
                }

            if (response == null)
            {
                response = CreateResponse(details);
                response.FieldDetails = details;
                response.FieldText = details.Field.Text;
                response.AllowComments = details.AllowComments;
                response.Order = details.Order;
            }
            else
            {
                response.FieldDetails = details;                                
                // Clearing GCRecord undoes the deferred delete made in PopulateResponseSet.
                response.SetMemberValue("GCRecord", null);
                response.Save();
            }
            return response;
        }

        private static void PopulateDictionary()
        {
            // The map is filled only once; later calls see a non-empty map and add nothing.
            if (typeMap.Count == 0)
            {
                typeMap.Add(typeof(Field), typeof(ResponseText));
                typeMap.Add(typeof(FieldDateTime), typeof(ResponseDateTime));
                typeMap.Add(typeof(FieldDecimal), typeof(ResponseDecimal));
                typeMap.Add(typeof(FieldDropDown), typeof(ResponseDropDown));
                typeMap.Add(typeof(FieldInteger), typeof(ResponseInteger));
                typeMap.Add(typeof(FieldLikert), typeof(ResponseLikert));
                typeMap.Add(typeof(FieldBoolean), typeof(ResponseBoolean));
                typeMap.Add(typeof(FieldLongText), typeof(ResponseTextLong));
                typeMap.Add(typeof(FieldCaption), typeof(ResponseCaption));
            }
        }
        public static Response CreateResponse(FieldDetails details)
        {
            Response response = CreateResponse(details.Field);
            response.Answer = details.DefaultValue;
            // Example: a FieldDateTime with SetCurrentDate produces a ResponseDateTime whose
            // Answer is the current time as a string, replacing DefaultValue.
            if (details.Field is FieldDateTime && (details.Field as FieldDateTime).SetCurrentDate)
            {
                response.Answer = DateTime.Now.ToString();
            }
            return response;
        }

        public static Response CreateResponse(Field field)
        {
            PopulateDictionary();
            // The lookup uses the exact runtime type, so a Field subclass missing from typeMap
            // throws KeyNotFoundException. The response is created in the field's Session.
            Response response = (Response)Activator.CreateInstance(typeMap[field.GetType()], new object[] { field.Session });
            return response;
        }

    }
}
