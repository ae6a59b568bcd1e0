-- Stand-in for the municipality's tax database, reached through ODBC (DSN Tributos_Lanronor).
-- Column names are those of the models, so that the rows map onto them.

CREATE TABLE Guias (
    Referencia INTEGER NOT NULL,
    Parcela INTEGER NOT NULL,
    Nome TEXT, NomeFantasia TEXT, CPFCNPJ TEXT NOT NULL,
    Endereco TEXT, Numero TEXT, Bairro TEXT, Cidade TEXT, Estado TEXT, CEP TEXT,
    Valor NUMERIC(12,2) NOT NULL, ValorDesconto NUMERIC(12,2) NOT NULL DEFAULT 0,
    Vencimento DATE NOT NULL,
    NossoNumero TEXT NOT NULL
);

CREATE TABLE Contribuintes (
    NumeroCertidao INTEGER, CPFCNPJ TEXT NOT NULL, Nome TEXT NOT NULL,
    Situacao INTEGER NOT NULL, Aviso TEXT NOT NULL, MensagemPositiva TEXT, MensagemNegativa TEXT
);

CREATE TABLE Imoveis (
    Referencia INTEGER NOT NULL, NumeroCertidao INTEGER, Inscricao TEXT NOT NULL,
    Endereco TEXT NOT NULL, Numero TEXT NOT NULL, Complemento TEXT NOT NULL,
    CPFCNPJ TEXT, Nome TEXT NOT NULL, Situacao INTEGER NOT NULL, Validade DATE NOT NULL,
    Aviso TEXT NOT NULL, MensagemPositiva TEXT, MensagemNegativa TEXT
);

-- Property 1001 in two instalments; its owner also has property 1002.
INSERT INTO Guias VALUES
 (1001, 1, 'Maria da Silva', 'Maria da Silva', '12345678909', 'Rua das Flores', '25', 'Centro', 'Lanronor', 'MG', '35500-000', 150.75, 0, '2027-01-10', '00001001'),
 (1001, 2, 'Maria da Silva', 'Maria da Silva', '12345678909', 'Rua das Flores', '25', 'Centro', 'Lanronor', 'MG', '35500-000', 150.75, 10.50, '2027-02-10', '00001002'),
 (1002, 1, 'Maria da Silva', 'Maria da Silva', '12345678909', 'Avenida Brasil', '300', 'Vila Nova', 'Lanronor', 'MG', '35500-010', 89.90, 0, '2027-01-10', '00001003');

-- One taxpayer clear, one with debts.
INSERT INTO Contribuintes VALUES
 (15, '12345678909', 'Maria da Silva', 0, 'A autenticidade desta certidão pode ser conferida pelo código autenticador.',
  'Constam débitos em nome do contribuinte.', 'Não constam débitos em nome do contribuinte até a presente data.'),
 (16, '11222333000181', 'Comércio Lanronor Ltda', 1, 'A autenticidade desta certidão pode ser conferida pelo código autenticador.',
  'Constam débitos em nome do contribuinte.', 'Não constam débitos em nome do contribuinte até a presente data.');

-- One property with its owner's CPF, one without CPF/CNPJ.
INSERT INTO Imoveis VALUES
 (1001, 21, '01.02.003.0004', 'Rua das Flores', '25', 'Casa', '12345678909', 'Maria da Silva', 0, '2027-04-30',
  'A autenticidade desta certidão pode ser conferida pelo código autenticador.', 'Constam débitos para o imóvel.', 'Não constam débitos para o imóvel.'),
 (1003, 22, '01.02.005.0001', 'Rua do Rosário', '8', '', NULL, 'Espólio de João Pereira', 0, '2027-04-30',
  '', 'Constam débitos para o imóvel.', 'Não constam débitos para o imóvel.');

-- Activity-closure certificates: one taxpayer whose activity was closed.
CREATE TABLE Atividades (
    NumeroCertidao INTEGER, CPFCNPJ TEXT NOT NULL, Nome TEXT NOT NULL,
    Situacao INTEGER NOT NULL, Aviso TEXT NOT NULL, MensagemPositiva TEXT, MensagemNegativa TEXT
);

INSERT INTO Atividades VALUES
 (31, '11222333000181', 'Comércio Lanronor Ltda', 0, 'A autenticidade desta certidão pode ser conferida pelo código autenticador.',
  'Constam pendências para a baixa da atividade.', 'Certificamos que a atividade econômica foi baixada no cadastro municipal em 30/06/2026.');
