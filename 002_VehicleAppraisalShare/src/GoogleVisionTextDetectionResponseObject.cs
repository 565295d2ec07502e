/*
 * Mirrors the JSON returned by Google Cloud Vision text detection so that Json.NET can deserialise
 * it. Each Response holds flat TextAnnotations plus a FullTextAnnotation, whose hierarchy runs
 * from pages to blocks to paragraphs to words to symbols. Each level carries a bounding box of
 * vertices and an optional Property with detected languages and a break type. The lowercase
 * JsonProperty keys match the service's field names.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Share
{
    public class GoogleVisionTextDetectionResponseObject : BaseResponseObject
    {
        /// <summary>
        /// One entry per item in the request's requests list, in the same order.
        /// </summary>
        [JsonProperty("responses")]
        public List<Response> Responses { get; set; }
    }

    public class Vertex
    {
        /// <summary>
        /// Pixel coordinates; when x or y is missing from the JSON, the int default of 0 is left in
        /// place.
        /// </summary>
        [JsonProperty("x")]
        public int X { get; set; }

        [JsonProperty("y")]
        public int Y { get; set; }
    }

    public class BoundingPoly
    {
        [JsonProperty("vertices")]
        public List<Vertex> Vertices { get; set; }
    }

    /// <summary>
    /// In textAnnotations the first entry usually holds the whole detected text, and later entries
    /// hold single words.
    /// </summary>
    public class TextAnnotation
    {
        [JsonProperty("locale")]
        public string Locale { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("boundingPoly")]
        public BoundingPoly BoundingPoly { get; set; }
    }

    public class DetectedLanguage
    {
        [JsonProperty("languageCode")]
        public string LanguageCode { get; set; }

        /// <summary>
        /// Detection confidence as a float, commonly between 0 and 1.
        /// </summary>
        [JsonProperty("confidence")]
        public float Confidence { get; set; }
    }

    public class Property
    {
        [JsonProperty("detectedLanguages")]
        public List<DetectedLanguage> DetectedLanguages { get; set; }

        [JsonProperty("detectedBreak")]
        public DetectedBreak DetectedBreak { get; set; }
    }

    /// <summary>
    /// Same shape as BoundingPoly, used at the page-structure levels.
    /// </summary>
    public class BoundingBox
    {
        [JsonProperty("vertices")]
        public List<Vertex> Vertices { get; set; }
    }

    /// <summary>
    /// Break type after a symbol, such as SPACE or LINE_BREAK, kept as a raw string.
    /// </summary>
    public class DetectedBreak
    {
        [JsonProperty("type")]
        public string Type { get; set; }
    }

    /// <summary>
    /// Smallest level: one character with its own box and optional break.
    /// </summary>
    public class Symbol
    {
        [JsonProperty("property")]
        public Property Property { get; set; }

        [JsonProperty("boundingBox")]
        public BoundingBox BoundingBox { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }
    }

    public class Word
    {
        [JsonProperty("property")]
        public Property Property { get; set; }

        [JsonProperty("boundingBox")]
        public BoundingBox BoundingBox { get; set; }

        [JsonProperty("symbols")]
        public List<Symbol> Symbols { get; set; }
    }

    public class Paragraph
    {
        [JsonProperty("property")]
        public Property Property { get; set; }

        [JsonProperty("boundingBox")]
        public BoundingBox BoundingBox { get; set; }

        [JsonProperty("words")]
        public List<Word> Words { get; set; }
    }

    public class Block
    {
        [JsonProperty("property")]
        public Property Property { get; set; }

        [JsonProperty("boundingBox")]
        public BoundingBox BoundingBox { get; set; }

        [JsonProperty("paragraphs")]
        public List<Paragraph> Paragraphs { get; set; }

        /// <summary>
        /// Block kind kept as a raw string, such as TEXT.
        /// </summary>
        [JsonProperty("blockType")]
        public string BlockType { get; set; }
    }

    public class Page
    {
        [JsonProperty("property")]
        public Property Property { get; set; }

        [JsonProperty("width")]
        public int Width { get; set; }

        [JsonProperty("height")]
        public int Height { get; set; }

        [JsonProperty("blocks")]
        public List<Block> Blocks { get; set; }
    }

    public class FullTextAnnotation
    {
        [JsonProperty("pages")]
        public List<Page> Pages { get; set; }

        /// <summary>
        /// All recognised text as one string, with lines separated by newlines.
        /// </summary>
        [JsonProperty("text")]
        public string Text { get; set; }
    }

    /// <summary>
    /// One per image; when a key is absent from the JSON, the matching property stays null.
    /// </summary>
    public class Response
    {
        [JsonProperty("textAnnotations")]
        public List<TextAnnotation> TextAnnotations { get; set; }

        [JsonProperty("fullTextAnnotation")]
        public FullTextAnnotation FullTextAnnotation { get; set; }
    }
}
